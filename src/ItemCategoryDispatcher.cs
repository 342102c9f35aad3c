/*
 * Multicasts a category and count to registered handlers; the empty starting delegate keeps
 * NotifyCategory from failing when no handler is registered, and adding or removing handlers is
 * synchronized.
 */
using System;
using System.Runtime.CompilerServices;

using Simulation;

sealed class ItemCategoryDispatcher
{
	Action<ItemCategory, int> _handlers = (ItemCategory category, int count) => { };

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddCategoryHandler(Action<ItemCategory, int> value)
	{
		_handlers += value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveCategoryHandler(Action<ItemCategory, int> value)
	{
		_handlers -= value;
	}

	public void NotifyCategory(ItemCategory category, int count)
	{
		_handlers(category, count);
	}
}
