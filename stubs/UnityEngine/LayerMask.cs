// Stand-in for Unity's math types (written from the callers, not Unity's source): LayerMask, a bit per layer.
namespace UnityEngine
{
    [System.Serializable]
    public struct LayerMask
    {
        int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };
    }
}
