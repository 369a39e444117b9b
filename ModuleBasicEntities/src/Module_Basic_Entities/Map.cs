/*
 * Builds a tree of layers and nested maps. Init must run before Add, because Add puts children
 * into the list that Init creates. Add initializes each child before storing it. Draw and the
 * layer count walk the children in order, and GetLayerAt numbers layers depth-first across nested
 * maps. Each child must be a MapComponent, because the loops cast to it.
 */
using System.Collections.Generic;
using Design_Pattners.Composite;

namespace Module_Basic_Entities {
    public abstract class Map : MapComponent, IComposite {
        private List<IComponent> children;

        public Map() {
        }

        public override void Init() {
            // The list is made once, so a map that is added after it was filled keeps its children.
            if (_children == null) _children = new List<IComponent>();

            foreach (MapComponent child in _children) {
                child.Init();
            }
        }

        /// <summary>
        /// Gives layers one running number across the tree. For children [A, map(B, C), D], index 2
        /// finds C. Indexes above the total return null; an unmatched index also returns null.
        /// </summary>
        public Layer GetLayerAt(int index) {

            if (index > this.NumChildLayers) {
                return null;
            } else {
                Layer result = null;
                int curIndex = 0;

                foreach (MapComponent child in _children) {
                    if (child is Layer) {
                        if (curIndex == index) {
                            result = (Layer)child;
                            break;
                        } else {
                            curIndex++;
                        }
                    } else {
                        // Any non-layer child is cast to Map, and its own maps are searched too.
                        result = GetLayerAt((Map)child, index, ref curIndex);

                        if (result != null) {
                            break;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Raises curIndex before comparing, so numbering matches the caller's
        /// compare-then-increment. The ref carries the count through nested maps.
        /// </summary>
        private Layer GetLayerAt(Map map, int index, ref int curIndex) {
            Layer result = null;

            foreach (MapComponent child in map._children) {
                if (child is Layer) {
                    curIndex++;

                    if ((curIndex - 1) == index) {
                        result = (Layer)child;
                        break;
                    }
                } else {
                    result = GetLayerAt((Map)child, index, ref curIndex);

                    if (result != null) {
                        break;
                    }
                }
            }

            return result;
        }

        public List<IComponent> _children { get => children; private set => children = value; }
        /// <summary>
        /// Sums the children's counts, so every layer adds 1 and a nested map adds its own total.
        /// The setter writes the base field, which this getter ignores.
        /// </summary>
        public override int NumChildLayers {
            get {
                int result = 0;

                foreach (MapComponent child in _children) {
                    result += child.NumChildLayers;
                }

                return result;
            }

            set {
                base.NumChildLayers = value;
            }
        }

        /// <summary>
        /// The type parameter named MapComponent stands for any IComponent. The base count is left
        /// alone because the getter recounts the children.
        /// </summary>
        public override void Add<MapComponent>(MapComponent c) {
            c.Init();

            _children.Add(c);
        }

        public override void Remove<MapComponent>(MapComponent c) {
            _children.Remove(c);
        }

        public override void Draw(float gameTime) {
            foreach (MapComponent child in _children) {
                child.Draw(gameTime);
            }
        }
    }
}
