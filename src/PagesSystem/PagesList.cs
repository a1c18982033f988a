using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PagesSystem
{
	/// <summary>
	/// Loads the page prefabs that the page records name, each from Resources at the record's
	/// path, and finds them by page type or by page name. The page name is the last part of the
	/// path. It is an asset, so the loaded prefabs outlive the splash scene that loads them.
	/// Records marked to load are loaded up front (all at once or one batch per splash page); any
	/// other record is loaded the first time it is looked up.
	/// </summary>
	[CreateAssetMenu(fileName = "PagesList", menuName = "Code Strike/Pages List")]
	public class PagesList : ScriptableObject
	{
		/// <summary>
		/// The records of the page prefabs.
		/// </summary>
		public PagesRecordList pagesRecords;

		/// <summary>
		/// Loads the records one batch at a time (LoadBatch) instead of all at once (Load).
		/// </summary>
		public bool batchLoad;

		private int m_BatchCount = 1;

		/// <summary>
		/// Loaded prefabs by record path. A path whose prefab was not found maps to null.
		/// </summary>
		private readonly Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();

		/// <summary>
		/// Sets how many batches LoadBatch splits the records marked to load into.
		/// </summary>
		public void SetBatchCount(int count)
		{
			m_BatchCount = Mathf.Max(1, count);
		}

		/// <summary>
		/// Loads every record marked to load.
		/// </summary>
		public void Load()
		{
			foreach (PagesRecordList.PageRecord record in GetRecordsToLoad())
			{
				LoadRecord(record);
			}
		}

		/// <summary>
		/// Loads one batch of the records marked to load. The records are split in order into
		/// SetBatchCount batches of near equal size; e.g. 10 records in 3 batches give 3, 3 and 4.
		/// </summary>
		public void LoadBatch(int index)
		{
			if (index < 0 || index >= m_BatchCount)
			{
				Debug.LogWarningFormat("Page batch {0} is outside the {1} batches.", index, m_BatchCount);
				return;
			}

			List<PagesRecordList.PageRecord> records = GetRecordsToLoad();
			int start = index * records.Count / m_BatchCount;
			int end = (index + 1) * records.Count / m_BatchCount;
			for (int i = start; i < end; i++)
			{
				LoadRecord(records[i]);
			}
		}

		/// <summary>
		/// Loads, one a frame, the records marked to load that no Load or LoadBatch has loaded
		/// yet, and ends once all of them are loaded.
		/// </summary>
		public IEnumerator WaitUntilComplete()
		{
			foreach (PagesRecordList.PageRecord record in GetRecordsToLoad())
			{
				if (m_Prefabs.ContainsKey(record.path))
					continue;

				LoadRecord(record);
				yield return null;
			}
		}

		/// <summary>
		/// The prefab of the page whose content is exactly of the given type, or null.
		/// </summary>
		public GameObject GetPage(Type pageType)
		{
			foreach (GameObject prefab in m_Prefabs.Values)
			{
				if (IsPageOfType(prefab, pageType))
					return prefab;
			}

			// Not loaded yet: load the remaining records until the page turns up.
			foreach (PagesRecordList.PageRecord record in GetRecords())
			{
				GameObject loaded;
				if (m_Prefabs.TryGetValue(record.path, out loaded) && loaded != null)
					continue;

				GameObject prefab = LoadRecord(record);
				if (IsPageOfType(prefab, pageType))
					return prefab;
			}

			return null;
		}

		/// <summary>
		/// The prefab of the page with the given name (the last part of its record path), or null.
		/// </summary>
		public GameObject GetPage(string pageName)
		{
			foreach (PagesRecordList.PageRecord record in GetRecords())
			{
				if (GetPageName(record.path) != pageName)
					continue;

				GameObject prefab;
				if (m_Prefabs.TryGetValue(record.path, out prefab) && prefab != null)
					return prefab;

				prefab = LoadRecord(record);
				if (prefab != null)
					return prefab;
			}

			return null;
		}

		private GameObject LoadRecord(PagesRecordList.PageRecord record)
		{
			GameObject prefab = Resources.Load<GameObject>(record.path);
			if (prefab == null)
			{
				Debug.LogWarningFormat("No page prefab at Resources path \"{0}\".", record.path);
			}
			else if (prefab.GetComponentInChildren<PageContent>(true) == null)
			{
				Debug.LogErrorFormat("The prefab at \"{0}\" has no PageContent.", record.path);
				prefab = null;
			}

			m_Prefabs[record.path] = prefab;
			return prefab;
		}

		private static bool IsPageOfType(GameObject prefab, Type pageType)
		{
			if (prefab == null)
				return false;

			PageContent content = prefab.GetComponentInChildren<PageContent>(true);
			return content != null && content.GetType() == pageType;
		}

		private static string GetPageName(string path)
		{
			return path.Substring(path.LastIndexOf('/') + 1);
		}

		private List<PagesRecordList.PageRecord> GetRecords()
		{
			List<PagesRecordList.PageRecord> records = new List<PagesRecordList.PageRecord>();
			if (pagesRecords == null || pagesRecords.records == null)
				return records;

			foreach (PagesRecordList.PageRecord record in pagesRecords.records)
			{
				if (record != null && !string.IsNullOrEmpty(record.path))
					records.Add(record);
			}
			return records;
		}

		private List<PagesRecordList.PageRecord> GetRecordsToLoad()
		{
			return GetRecords().FindAll(record => record.load);
		}
	}
}
