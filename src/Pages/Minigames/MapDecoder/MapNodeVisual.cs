/*
 * UI tile for one MapNode, exposing reactive state that child components such as the bomb, border,
 * start, end and player path visuals subscribe to. Assigning MapNode places and sizes the tile,
 * and Start derives the visual type from the node's type and whether it is the map's start or end
 * node. Hover comes from pointer events, while State, ProgressFill and ProgressRotation are set
 * from outside this class. Awake must have run and MapVisual must be set before MapNode is
 * assigned, since SetPosition uses both.
 */
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Pages.Minigames.MapDecoder
{
    public class MapNodeVisual : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private readonly ReactiveProperty<bool> _isHovered = new ReactiveProperty<bool>();

        private readonly ReactiveProperty<MapNodeVisualType> _type =
            new ReactiveProperty<MapNodeVisualType>();

        public readonly ReactiveProperty<float> ProgressFill = new ReactiveProperty<float>();
        public readonly ReactiveProperty<float> ProgressRotation = new ReactiveProperty<float>();

        /// <summary>
        /// Every tile begins in PrepareMap, which the child visuals treat as the hidden, pre-show
        /// state.
        /// </summary>
        public readonly ReactiveProperty<MapNodeVisualState> State =
            new ReactiveProperty<MapNodeVisualState>(MapNodeVisualState.PrepareMap);

        private MapNode _mapNode;
        private RectTransform _rectTransform;

        public float Spacing;
        /// <summary>
        /// Not serialized, so it must be assigned in code after the tile is created.
        /// </summary>
        [System.NonSerialized] public MapVisual MapVisual;

        public IReadOnlyReactiveProperty<bool> IsHovered => _isHovered;

        public IReadOnlyReactiveProperty<MapNodeVisualType> Type => _type;

        public MapNode MapNode
        {
            get { return _mapNode; }
            set
            {
                _mapNode = value;
                SetPosition();
            }
        }

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
        }

        /// <summary>
        /// Runs after MapNode is assigned, so the node's type and the map's start and end are
        /// known; a node type outside the three cases leaves Type unchanged.
        /// </summary>
        private void Start()
        {
            // NOTE: By doing it this way, it allows us to change visual of tile when it's doing animation. *In theory*
            switch (MapNode.Type)
            {
                case MapNodeType.Deadly:
                    _type.Value = MapNodeVisualType.Bomb;
                    break;
                case MapNodeType.NonWalkable:
                    _type.Value = MapNodeVisualType.None;
                    break;
                case MapNodeType.Walkable:
                    // Start and end nodes are compared by reference, so they must be the same
                    // MapNode objects the map holds.
                    if (MapNode.Map.StartNode == MapNode)
                    {
                        _type.Value = MapNodeVisualType.Start;
                    }
                    else if (MapNode.Map.EndNode == MapNode)
                    {
                        _type.Value = MapNodeVisualType.End;
                    }
                    else
                    {
                        _type.Value = MapNodeVisualType.Regular;
                    }

                    break;
            }
        }

        private void SetPosition()
        {
            // Calculate position
            var offset = new Vector2(MapNode.Map.Width, MapNode.Map.Height) / 2 - new Vector2(0.5f, 0.5f);
            var position = new Vector2(MapNode.Position.X, MapNode.Position.Y) - offset;

            // The center-to-center step between tiles is NodeSize + Spacing.
            transform.localPosition = position * MapVisual.NodeSize + position * Spacing;

            // Calculate size
            _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, MapVisual.NodeSize);
            _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, MapVisual.NodeSize);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _isHovered.Value = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _isHovered.Value = false;
        }
    }
}
