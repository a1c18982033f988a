/*
 * Keeps one MapNodeVisual child for each node of the Map held in the reactive Map property.
 * Setting a non-null map destroys the previous visuals and instantiates fresh ones from the
 * prefab, each given its map node and this MapVisual. The dictionary then lets the indexer map a
 * node to its visual. NodeSize gives the largest square cell that fits the rect for the current
 * map.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Pages.Minigames.MapDecoder
{
    public class MapVisual : MonoBehaviour
    {
        private RectTransform _rectTransform;
        private readonly Dictionary<MapNode, MapNodeVisual> _mapNodeVisuals = new Dictionary<MapNode, MapNodeVisual>();
        public readonly ReactiveProperty<Map> Map = new ReactiveProperty<Map>();
        public MapNodeVisual MapNodeVisualPrefab;

        public IEnumerable<MapNodeVisual> MapNodeVisuals { get { return _mapNodeVisuals.Values; } }

        /// <summary>
        /// Throws if the node has no visual, for example a node from a map other than the current
        /// one.
        /// </summary>
        public MapNodeVisual this[MapNode node] { get { return _mapNodeVisuals[node]; } }

        /// <summary>
        /// Example: a 400 by 300 rect with a 10 by 5 map gives 40 and 60, so the result is 40.
        /// Map.Value must be set.
        /// </summary>
        public float NodeSize
        {
            get
            {
                var xSize = _rectTransform.rect.width / Map.Value.Width;
                var ySize = _rectTransform.rect.height / Map.Value.Height;
                return Mathf.Min(xSize, ySize);
            }
        }

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            // AddTo ends the subscription when this GameObject is destroyed.
            Map.Subscribe(RecreateMapNodeVisuals).AddTo(this);
        }

        private void RecreateMapNodeVisuals(Map map)
        {
            if (map == null)
            {
                return;
            }

            ClearMapNodeVisuals();
            CreateMapNodeVisuals(map);
        }

        private void ClearMapNodeVisuals()
        {
            foreach (var n in _mapNodeVisuals.Values)
            {
                // DestroyImmediate removes the old visuals at once rather than at the end of the
                // frame, so they are gone before the new ones are added.
                DestroyImmediate(n.gameObject);
            }
            _mapNodeVisuals.Clear();
        }

        private void CreateMapNodeVisuals(Map map)
        {
            foreach (var n in map.Nodes)
            {
                var nodeVisual = Instantiate(MapNodeVisualPrefab);
                nodeVisual.MapVisual = this;
                nodeVisual.MapNode = n;
                nodeVisual.transform.SetParent(transform, false);
                _mapNodeVisuals.Add(n, nodeVisual);
            }
        }
    }
}
