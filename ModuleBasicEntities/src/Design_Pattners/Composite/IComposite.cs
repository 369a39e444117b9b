/*
 * Adds a child list to IComponent, so maps can nest layers and other maps.
 */
using System.Collections.Generic;

namespace Design_Pattners.Composite {
    internal interface IComposite : IComponent {
        List<IComponent> _children { get; }
    }
}
