/*
 * Base class for layers and maps: it keeps a layer count and defines Init and Draw. By default,
 * Add and Remove only raise or lower the count when given a Layer, and store nothing.
 */
using Design_Pattners.Composite;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Module_Basic_Entities {
    public abstract class MapComponent : IComponent {
        private int numChildLayers = 0;

        public virtual int NumChildLayers {
            get {
                return numChildLayers;
            }

            set {
                this.numChildLayers = value;
            }
        }

        public abstract void Init();
        public abstract void Draw(float gameTime);

        public virtual void Add<T>(T c) where T : IComponent {
            if (c is Layer) {
                this.NumChildLayers++;
            }
        }

        public virtual void Remove<T>(T c) where T : IComponent {
            if (c is Layer) {
                this.NumChildLayers--;
            }
        }
    }
}
