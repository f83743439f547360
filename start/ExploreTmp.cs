using System;
using System.Reflection;
using UnityEngine;

public static class ExploreTmp
{
    public static void Run()
    {
        foreach (var field in typeof(HomeScene).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!(field.GetValue(HomeScene.Instance) is ButtonBase button)) continue;
            EngineHost.Exceptions.Clear();
            Console.WriteLine("TAP " + field.Name);
            try { button.onClick.Invoke(); } catch (Exception e) { Console.WriteLine("  THROW " + e); }
            EngineHost.Step(60);
            foreach (var e in EngineHost.Exceptions) Console.WriteLine("  EXC " + e.ToString().Split('\n')[0] + " | " + string.Join(" | ", e.StackTrace.Split('\n'), 0, Math.Min(3, e.StackTrace.Split('\n').Length)));
            var frame = Menu.Instance.CurrentFrame;
            Console.WriteLine("  frame=" + (frame == null ? "null" : frame.GetType().Name));
            for (var i = 0; i < 3 && Menu.Instance.CurrentFrame != null; i++)
            {
                try { Menu.Instance.CurrentFrame.Back(); } catch (Exception e) { Console.WriteLine("  BACK THROW " + e.Message); }
                EngineHost.Step(30);
            }
            foreach (var e in EngineHost.Exceptions) Console.WriteLine("  EXC2 " + e.ToString().Split('\n')[0]);
        }
    }
}
