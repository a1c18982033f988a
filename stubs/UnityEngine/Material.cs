// Stand-in for UnityEngine.Material (Unity engine): a shader plus its property values and keywords (stored; nothing renders).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private static readonly int s_ColorId = Shader.PropertyToID("_Color");
		private static readonly int s_MainTexId = Shader.PropertyToID("_MainTex");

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

		public Color color
		{
			get { return GetColor(s_ColorId); }
			set { SetColor(s_ColorId, value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture(s_MainTexId); }
			set { SetTexture(s_MainTexId, value); }
		}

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

		public bool HasProperty(string name) { return m_Properties.ContainsKey(Shader.PropertyToID(name)); }
		public bool HasProperty(int nameID) { return m_Properties.ContainsKey(nameID); }

		public void SetFloat(string name, float value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetFloat(int nameID, float value) { m_Properties[nameID] = value; }
		public float GetFloat(string name) { return Get(Shader.PropertyToID(name), 0f); }
		public float GetFloat(int nameID) { return Get(nameID, 0f); }

		public void SetColor(string name, Color value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetColor(int nameID, Color value) { m_Properties[nameID] = value; }
		public Color GetColor(string name) { return Get(Shader.PropertyToID(name), Color.white); }
		public Color GetColor(int nameID) { return Get(nameID, Color.white); }

		public void SetVector(string name, Vector4 value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetVector(int nameID, Vector4 value) { m_Properties[nameID] = value; }
		public Vector4 GetVector(string name) { return Get(Shader.PropertyToID(name), Vector4.zero); }
		public Vector4 GetVector(int nameID) { return Get(nameID, Vector4.zero); }

		public void SetTexture(string name, Texture value) { m_Properties[Shader.PropertyToID(name)] = value; }
		public void SetTexture(int nameID, Texture value) { m_Properties[nameID] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name), null); }
		public Texture GetTexture(int nameID) { return Get<Texture>(nameID, null); }

		private T Get<T>(int nameID, T defaultValue)
		{
			object value;
			return m_Properties.TryGetValue(nameID, out value) && value is T ? (T)value : defaultValue;
		}
	}
}
