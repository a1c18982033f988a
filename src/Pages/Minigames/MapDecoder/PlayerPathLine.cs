/*
 * Draws a PlayerPath as a chain of tiled UI image segments and can reveal it in part through Fill,
 * where 0 shows nothing and 1 shows the whole line. Any change to the path or to Fill rebuilds the
 * segment data. SimplifyPath turns the cells into straight runs weighted in cells, and
 * UpdatePoints resizes the pool of Segment objects to match and gives each its end points and its
 * share of the fill. Each Segment then places, rotates and stretches its own RectTransform.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Pages.Minigames.MapDecoder
{
    public class PlayerPathLine : MonoBehaviour
    {
        public Sprite Sprite;
        public Color Color;
        public float Width;
        public PlayerPath PlayerPath;
        public FloatReactiveProperty Fill = new FloatReactiveProperty();

        private readonly List<Segment> _segments = new List<Segment>();

        private void Start()
        {
            // Every kind of collection change triggers a full recompute, so the line always
            // follows the path; the final call draws the starting state.
            PlayerPath.Path.ObserveAdd().Subscribe(_ => UpdatePoints()).AddTo(this);
            PlayerPath.Path.ObserveCountChanged().Subscribe(_ => UpdatePoints()).AddTo(this);
            PlayerPath.Path.ObserveMove().Subscribe(_ => UpdatePoints()).AddTo(this);
            PlayerPath.Path.ObserveRemove().Subscribe(_ => UpdatePoints()).AddTo(this);
            PlayerPath.Path.ObserveReplace().Subscribe(_ => UpdatePoints()).AddTo(this);
            PlayerPath.Path.ObserveReset().Subscribe(_ => UpdatePoints()).AddTo(this);
            Fill.Subscribe(_ => UpdatePoints()).AddTo(this);
            UpdatePoints();
        }

        /// <summary>
        /// One straight run of the line in world positions, with Weight giving its length in cells,
        /// which is used to share out Fill.
        /// </summary>
        private struct SegmentInfo
        {
            public float Weight;
            public Vector2 From;
            public Vector2 To;
        }

        /// <summary>
        /// Walks from the start (last index) to the head, merging collinear cells into one segment.
        /// Weight is the length in cells: each cell counts the whole step into it, and the first
        /// segment starts at the midpoint between the first two cells, so it starts at -0.5.
        /// </summary>
        private IEnumerable<SegmentInfo> SimplifyPath(IReadOnlyReactiveCollection<MapNodeVisual> path)
        {
            // With fewer than two cells there is no direction, so no segment is drawn.
            if (path.Count < 2)
            {
                yield break;
            }
            var currentSegment = new SegmentInfo()
            {
                From = (path[path.Count-1].transform.position + path[path.Count - 2].transform.position)/2.0f,
                Weight = -0.5f
            };

            for (int i = path.Count - 2; i >= 0; i--)
            {
                if (i > 0)
                {
                    currentSegment.Weight++;
                    // Skips ahead while path[i-1], path[i] and path[i+1] share X or share Y, which
                    // merges straight runs; otherwise path[i] is a corner and the segment ends
                    // there. Example: start S, then M and H in a line with H not the end node,
                    // gives one segment from the midpoint of S and M to H, with weight -0.5+1+1 =
                    // 1.5.
                    if (path[i - 1].MapNode.Position.X == path[i].MapNode.Position.X)
                    {
                        if (path[i].MapNode.Position.X == path[i + 1].MapNode.Position.X)
                        {
                            continue;
                        }
                    }
                    if (path[i - 1].MapNode.Position.Y == path[i].MapNode.Position.Y)
                    {
                        if (path[i].MapNode.Position.Y == path[i + 1].MapNode.Position.Y)
                        {
                            continue;
                        }
                    }

                    currentSegment.To = path[i].transform.position;
                    yield return currentSegment;
                    currentSegment.From = currentSegment.To;
                    currentSegment.Weight = 0;
                }
                else
                {
                    var to = path[0].transform.position;
                    // On the map's end node, the line stops halfway into that cell and adds half a
                    // cell instead of one.
                    if (path[0].MapNode == path[0].MapNode.Map.EndNode)
                    {
                        currentSegment.To = (path[1].transform.position + to) / 2f;
                        currentSegment.Weight += 0.5f;
                    }
                    else
                    {
                        currentSegment.Weight++;
                        currentSegment.To = to;
                    }

                    yield return currentSegment;
                }
            }
        }

        private void UpdatePoints()
        {
            var segments = SimplifyPath(PlayerPath.Path).ToArray();

            // Segments are reused in order: surplus ones at the tail are destroyed and missing
            // ones are created, so existing GameObjects are kept across changes.
            while (_segments.Count > segments.Length)
            {
                _segments[_segments.Count - 1].Dispose();
                _segments.RemoveAt(_segments.Count - 1);
            }

            while (_segments.Count < segments.Length)
            {
                _segments.Add(new Segment(transform, Sprite, Width, Color));
            }

            var totalWeight = segments.Sum(p => p.Weight);
            var currentWeighhtTotal = 0.0f;
            for (var i = 0; i < segments.Length; i++)
            {
                _segments[i].From = segments[i].From;
                _segments[i].To = segments[i].To;
                // Fill is shared out by cumulative weight. Example: weights 1.5 and 2 give a total
                // of 3.5, and Fill 0.5 covers 1.75 cells. The first segment gets clamp(1.75/1.5) =
                // 1 and the second (1.75-1.5)/2 = 0.125.
                _segments[i].Fill = Mathf.Clamp01((Fill.Value * totalWeight - currentWeighhtTotal) / segments[i].Weight);
                currentWeighhtTotal += segments[i].Weight;
            }
        }

        /// <summary>
        /// Owns one LineSegment GameObject with a tiled Image, parented under the line; the
        /// segment's length runs along local +Y from a bottom-centre pivot.
        /// </summary>
        private class Segment : System.IDisposable
        {
            private readonly RectTransform _rectTransform;
            private readonly float _width;
            private Vector2 _from;
            private Vector2 _to;
            private float _fill;

            public Segment(Transform parent, Sprite sprite, float width, Color color)
            {
                _width = width;
                _rectTransform = new GameObject("LineSegment").AddComponent<RectTransform>();
                _rectTransform.SetParent(parent, false);
                _rectTransform.pivot = new Vector2(0.5f, 0.0f);
                _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _width);
                var image = _rectTransform.gameObject.AddComponent<Image>();
                image.sprite = sprite;
                image.color = color;
                image.type = Image.Type.Tiled;
            }

            /// <summary>
            /// Each setter reapplies the whole layout, so the result is the same whatever order the
            /// values are set in.
            /// </summary>
            public float Fill { set { _fill = value; UpdatePosition(); } }
            public Vector2 To { set { _to = value; UpdatePosition(); } }
            public Vector2 From { set { _from = value; UpdatePosition(); } }

            private void UpdatePosition()
            {
                _rectTransform.position = _from;
                FixZPos();
                // Rotation is cleared first so that InverseTransformPoint gives the target
                // relative to an unrotated segment. The angle measured from +X is then turned by
                // -90 degrees, because the segment grows along +Y.
                _rectTransform.localEulerAngles = new Vector3(0, 0, 0);
                var toRelativeVector = _rectTransform.InverseTransformPoint(_to);
                toRelativeVector.z = 0;

                var angleRad = Mathf.Atan2(toRelativeVector.y, toRelativeVector.x);
                var angleDeg = (180 / Mathf.PI) * angleRad;
                _rectTransform.localEulerAngles = new Vector3(0, 0, angleDeg - 90);

                // Length is the distance to To plus half the line width, scaled by fill, so a full
                // segment reaches half a width past its end point and covers the joint with the
                // next segment.
                _rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _fill * (toRelativeVector.magnitude + (_width / 2.0f)));
            }

            /// <summary>
            /// Keeps the segment in its parent's plane after it is placed at a world position.
            /// </summary>
            private void FixZPos()
            {
                var pos = _rectTransform.localPosition;
                pos.z = 0;
                _rectTransform.localPosition = pos;
            }

            public void Dispose()
            {
                // Unity's null check is also true for a GameObject that has already been
                // destroyed, for example together with its parent.
                if (_rectTransform != null)
                {
                    Object.DestroyImmediate(_rectTransform.gameObject);
                }
            }
        }
    }
}
