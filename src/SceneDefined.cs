/*
 * Gives scene path strings and build indices for the logo, splash and game scenes, and builds each
 * path from one shared folder prefix.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneDefined
{
    public class Name
    {
        public const string ScenePath = "_SwordManNewStyle/Scenes/";
        public const string Splash = ScenePath + "Splash";
        public const string Logo = ScenePath + "Logo";
        public const string Game = ScenePath + "NewGameScene";
    }

    public enum Index
    {
        Logo = 0,
        Splash = 1,
        Game = 2
    }
}
