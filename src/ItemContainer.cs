/*
 * Holds a public list of item definitions; the list is not created here.
 */
using System.Collections.Generic;

sealed class ItemContainer
{
    public List<ItemDefinition> items;
}
