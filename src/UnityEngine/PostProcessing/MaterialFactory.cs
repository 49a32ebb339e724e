/*
 * Caches one material per shader name. On a miss, Get finds the shader, creates a DontSave
 * material named after the last segment of the shader path, and stores it. Dispose destroys every
 * cached material and empties the cache, so later Get calls create new ones.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    // Small helper used to create and handle temporary material instances
    public sealed class MaterialFactory : IDisposable
    {
        private Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                if (shader == null)
                {
                    // Shader.Find returns null for an unknown shader, and in that case nothing is
                    // cached before throwing.
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
                }

                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            var enumerator = m_Materials.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var material = enumerator.Current.Value;
                GraphicsUtils.Destroy(material);
            }

            m_Materials.Clear();
        }
    }
}
