// Stand-in for UnityEngine.Material (Unity engine): a shader plus its property values and keywords (stored; nothing renders).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private readonly Dictionary<int, object> m_Properties = new Dictionary<int, object>();
		private string[] m_Keywords = new string[0];

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : string.Empty;
		}

		/// <summary>A copy of another material: same shader, property values and keywords.</summary>
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		public Shader shader { get; set; }

		public string[] shaderKeywords
		{
			get { return (string[])m_Keywords.Clone(); }
			set { m_Keywords = value == null ? new string[0] : (string[])value.Clone(); }
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			m_Properties.Clear();
			foreach (KeyValuePair<int, object> pair in mat.m_Properties)
			{
				m_Properties[pair.Key] = pair.Value;
			}
			m_Keywords = (string[])mat.m_Keywords.Clone();
		}

		public void SetFloat(string name, float value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetFloat(int nameID, float value) { m_Properties[nameID] = value; }
		/// <summary>
		/// Returns 0 for any property not set on this material, while Unity gives the shader's
		/// default value for a property the shader declares.
		/// </summary>
		public float GetFloat(string name) { return Get(Shader.PropertyToID(name), 0f); }

		private T Get<T>(int nameID, T defaultValue)
		{
			object value;
			return m_Properties.TryGetValue(nameID, out value) && value is T ? (T)value : defaultValue;
		}
	}
}
