namespace Design_Pattners.Composite {
    /// <summary>
    /// A component with no children of its own, such as a layer of tiles.
    /// </summary>
    internal interface ILeaf : IComponent {
    }
}
