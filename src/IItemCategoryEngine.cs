/*
 * Declares a node engine that can also select an item category.
 */
using Svelto.ES;

internal interface IItemCategoryEngine : INodeEngine<INode>, IEngine, INodesEngine
{
    void SelectCategory(ItemCategory category);
}
