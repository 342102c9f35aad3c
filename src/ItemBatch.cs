/*
 * Holds a list of payload infos; the list is null until assigned.
 */
using System.Collections.Generic;

sealed class ItemBatch
{
    public List<PayloadInfo> items;
}
