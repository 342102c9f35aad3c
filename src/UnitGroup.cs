/*
 * Pairs a group id with its list of units. Both are set once in the constructor through private
 * setters and read back through public getters; the list is stored by reference.
 */
using System.Collections.Generic;

sealed class UnitGroup
{
    int _groupId;
    List<Unit> _members;

    public UnitGroup(int groupId, List<Unit> members)
    {
        SetGroupId(groupId);
        SetMembers(members);
    }

    public int GetGroupId()
    {
        return _groupId;
    }

    void SetGroupId(int groupId)
    {
        _groupId = groupId;
    }

    public List<Unit> GetMembers()
    {
        return _members;
    }

    void SetMembers(List<Unit> members)
    {
        _members = members;
    }
}
