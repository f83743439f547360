// Stand-in for UnityEngine (Unity engine): LineRenderer — keeps its points, draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        [SerializeField] private List<Vector3> m_Positions = new List<Vector3>();

        // As Unity: a new count keeps the first points and adds zeros.
        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                while (m_Positions.Count > value)
                {
                    m_Positions.RemoveAt(m_Positions.Count - 1);
                }

                while (m_Positions.Count < value)
                {
                    m_Positions.Add(Vector3.zero);
                }
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Count)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }

            m_Positions[index] = position;
        }
    }
}
