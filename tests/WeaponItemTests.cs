/*
 * Checks item descriptors as value-like dictionary keys, a weapon order built from integer keys, a
 * category notification dispatcher, the per-weapon raycast registry, and the builder's limit on
 * distinct weapon kinds. Every test builds its objects directly, except the limit test, which
 * resolves its tracker from a context and then fills the grid bound there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WeaponItemTests : SceneTest
{
    [Fact]
    public void DescriptorsOfOneKindAreOneDictionaryKey()
    {
        var counts = new Dictionary<IItemDescriptor, int>();
        counts[new WeaponDescriptor(ItemCategory.RailGun, ItemSize.Medium)] = 1;
        // An equal descriptor overwrites the existing entry, so only two keys remain: the rail gun
        // and the shield module.
        counts[new WeaponDescriptor(ItemCategory.RailGun, ItemSize.Medium)] = 2;
        counts[new ModuleDescriptor(ItemCategory.ShieldModule, ItemSize.Medium)] = 3;

        Assert.Equal(2, counts.Count);
        Assert.Equal(2, counts[new WeaponDescriptor(ItemCategory.RailGun, ItemSize.Medium)]);
        Assert.NotEqual(new WeaponDescriptor(ItemCategory.RailGun, ItemSize.Medium), new WeaponDescriptor(ItemCategory.Seeker, ItemSize.Medium));
        // The same category and size in a different kind of descriptor is not equal.
        Assert.False(new WeaponDescriptor(ItemCategory.CloakModule, ItemSize.Medium).Equals(new ModuleDescriptor(ItemCategory.CloakModule, ItemSize.Medium)));
        ModuleDescriptor none = null;
        // Comparing a null descriptor with null through == gives true instead of throwing.
        Assert.True(none == null);
    }

    [Fact]
    public void WeaponOrderRoundTripsItsKeysAndKeepsRemovedSlots()
    {
        int laser = ItemDescriptorKey.GenerateKey(ItemCategory.LaserCannon, ItemSize.Medium);
        int shield = ItemDescriptorKey.GenerateKey(ItemCategory.ShieldModule, ItemSize.Medium);
        // The zero key takes no place: index 1 already returns the shield's module descriptor, and
        // Serialise gives only the two real keys.
        var order = new WeaponOrder(new[] { laser, 0, shield });

        Assert.IsType<WeaponDescriptor>(order.GetItemDescriptorByIndex(0));
        Assert.IsType<ModuleDescriptor>(order.GetItemDescriptorByIndex(1));
        Assert.Equal(new[] { laser, shield }, order.Serialise());
        Assert.Equal("2", order.GetWeaponOrderText(new ModuleDescriptor(ItemCategory.ShieldModule, ItemSize.Medium)));

        // Removing an item keeps its slot as zero, so the shield stays second and the laser's
        // order text becomes 0, while WeaponCount counts only the shield.
        order.Remove(new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Medium));
        Assert.Equal(new[] { 0, shield }, order.Serialise());
        Assert.Equal("0", order.GetWeaponOrderText(new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Medium)));
        Assert.Equal(1, order.WeaponCount());
    }

    [Fact]
    public void WeaponOrderRejectsAKeyWithNoCategory()
    {
        // A key that maps to no category fails while the descriptor is being built.
        Assert.Throws<ArgumentNullException>(() => new WeaponOrder(new[] { 9999 }));
    }

    [Fact]
    public void CategoryDispatcherTellsEveryHandlerUntilItIsRemoved()
    {
        var dispatcher = new ItemCategoryDispatcher();
        var heard = new List<string>();
        Action<ItemCategory, int> first = (category, count) => heard.Add("a" + category + count);
        // A notification sent before any handler is added reaches nobody.
        dispatcher.NotifyCategory(ItemCategory.Seeker, 0);
        dispatcher.AddCategoryHandler(first);
        dispatcher.AddCategoryHandler((category, count) => heard.Add("b" + category + count));

        dispatcher.NotifyCategory(ItemCategory.Seeker, 2);
        // Removing by the same delegate instance unsubscribes that handler, so only b hears the
        // rail gun notification.
        dispatcher.RemoveCategoryHandler(first);
        dispatcher.NotifyCategory(ItemCategory.RailGun, 1);

        Assert.Equal(new[] { "aSeeker2", "bSeeker2", "bRailGun1" }, heard);
    }

    [Fact]
    public void RaycastContainerFindsEachWeaponsAimById()
    {
        var container = new WeaponRaycastContainer();
        WeaponRaycast raycast = new GameObject("gun").AddComponent<WeaponRaycast>();
        raycast.targetPoint = new Vector3(1f, 2f, 3f);
        raycast.hitSomething = true;

        container.RegisterWeaponRaycast(7, raycast);
        Assert.Equal(new Vector3(1f, 2f, 3f), container.GetWeaponRaycast(7).targetPoint);
        Assert.True(container.GetWeaponRaycast(7).hitSomething);
        // Registering a second time under the same id throws instead of replacing the entry.
        Assert.Throws<ArgumentException>(() => container.RegisterWeaponRaycast(7, raycast));

        container.UnregisterWeaponRaycast(7);
        // After unregistering, looking up the id throws.
        Assert.Throws<KeyNotFoundException>(() => container.GetWeaponRaycast(7));
    }

    [Fact]
    public void TheBuilderBlocksANewWeaponKeyPastTheDistinctLimit()
    {
        var grid = new MachineBuilderDataStore();
        var notifier = new Svelto.Context.ContextNotifier();
        var container = new Svelto.IoC.Extensions.Context.ContextContainer(notifier);
        container.Bind<CollisionGrid>().AsSingle(grid);
        container.Bind<ICubeCatalog>().AsSingle<CubeCatalog>();
        var tracker = container.Build<WeaponLimitTracker>();
        // Initialization is raised after the tracker is built, so the tracker is already set up
        // before any cube is registered.
        notifier.NotifyFrameworkInitialized();

        ItemCategory[] weapons = { ItemCategory.LaserCannon, ItemCategory.NanoBeam, ItemCategory.PlasmaCannon, ItemCategory.RailGun, ItemCategory.Seeker };
        // Five different weapon kinds fill the grid up to the distinct limit.
        for (byte i = 0; i < weapons.Length; i++)
            grid.RegisterCube(new Byte3(i, 0, 0), new EquipmentItem { gridPosition = new Byte3(i, 0, 0), cubeInfo = new CubeInfo(1, new WeaponDescriptor(weapons[i], ItemSize.Medium), new List<ConnectionPoint>()) }, new GameObject("cube" + i));

        // A sixth kind is blocked, but a kind already present is not.
        Assert.True(tracker.IsLimitReached(new WeaponDescriptor(ItemCategory.Aeroflak, ItemSize.Medium)));
        Assert.False(tracker.IsLimitReached(new WeaponDescriptor(ItemCategory.RailGun, ItemSize.Medium)));
        Assert.Equal(1u, tracker.GetCount(new WeaponDescriptor(ItemCategory.Seeker, ItemSize.Medium)));

        // Registering the seeker's cell again with no item and no object frees one of the five
        // kinds, so a new kind is allowed again.
        grid.RegisterCube(new Byte3(4, 0, 0), null, null);
        Assert.False(tracker.IsLimitReached(new WeaponDescriptor(ItemCategory.Aeroflak, ItemSize.Medium)));
    }
}
