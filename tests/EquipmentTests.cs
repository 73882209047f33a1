/*
 * Checks the item components against InvDatabase objects added to the scene. EquipItems resolves
 * packed IDs and equips on Start, EquipRandomItem picks from the first database, and
 * UIEquipmentSlot shows and swaps the equipped item. An item ID packs the database ID above bit 16
 * and the item's id16 below, so 2 << 16 | 1 is the sword of database 2. The static sword and
 * shield are shared by every test in the class.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static InvBaseItem.Slot;

namespace Tests
{
	public class EquipmentTests : SceneTest
	{
		/// <summary>
		/// The sword's item levels run from 3 to 5, the range the random levels are checked
		/// against.
		/// </summary>
		static InvBaseItem sword = new InvBaseItem { id16 = 1, name = "Sword", slot = Weapon, minItemLevel = 3, maxItemLevel = 5 }, shield = new InvBaseItem { id16 = 2, slot = Shield };

		static InvDatabase Db(int id, params InvBaseItem[] items)
		{
			var db = MainScene.Add<InvDatabase>("Db");
			db.databaseID = id;
			db.items.AddRange(items);
			return db;
		}

		[Fact]
		public void EquipItemsEquipsEachListedItemOnStartAndGoes()
		{
			Db(2, sword, shield);
			// Two hundred heroes make it likely that every random quality and level shows up at
			// least once.
			var heroes = Enumerable.Range(0, 200).Select(i => MainScene.Add<EquipItems>("Hero")).Select(e => { e.itemIDs = new[] { 2 << 16 | 1, 2 << 16 | 2 }; return e.gameObject; }).ToArray();
			EngineHost.Frame();
			// After one frame no EquipItems is left on any hero, while each hero has an
			// InvEquipment holding the items.
			Assert.All(heroes, h => Assert.Null(h.GetComponent<EquipItems>()));
			Assert.Same(shield, heroes[0].GetComponent<InvEquipment>().GetItem(Shield).baseItem);
			var items = heroes.Select(h => h.GetComponent<InvEquipment>().GetItem(Weapon)).ToArray();
			Assert.All(items, i => Assert.Same(sword, i.baseItem));
			// Every quality from 0 to 11 and every level from 3 to 5 must appear across the
			// heroes.
			Assert.Equal(Enumerable.Range(0, 12), items.Select(i => (int)i.quality).Distinct().OrderBy(q => q));
			Assert.Equal(new[] { 3, 4, 5 }, items.Select(i => i.itemLevel).Distinct().OrderBy(l => l));
		}

		[Fact]
		public void EquipItemsWarnsForAnUnresolvedIdAndEquipsTheRest()
		{
			Db(2, sword);
			var hero = MainScene.Add<InvEquipment>("Hero");
			// 2 << 16 | 9 is an id16 absent from database 2, 3 << 16 | 1 names a database that
			// isn't in the scene, and 2 << 16 | 1 resolves to the sword.
			hero.gameObject.AddComponent<EquipItems>().itemIDs = new[] { 2 << 16 | 9, 3 << 16 | 1, 2 << 16 | 1 };
			var log = Logged(() => EngineHost.Frame());
			Assert.Contains("Can't resolve the item ID of " + (2 << 16 | 9), log);
			Assert.Contains("ID of " + (3 << 16 | 1), log);
			Assert.Same(sword, hero.GetItem(Weapon).baseItem);
		}

		[Fact]
		public void EquipRandomItemEquipsFromTheFirstDatabaseOnClick()
		{
			Db(2, sword);
			Db(3, shield);
			var button = MainScene.Add<EquipRandomItem>("Button");
			InvEquipment hero = button.equipment = MainScene.Add<InvEquipment>("Hero");
			button.SendMessage("OnClick");
			Assert.Same(sword, hero.GetItem(Weapon).baseItem);
			// Only database 2, the first one added, is used, so the shield slot stays empty.
			Assert.Null(hero.GetItem(Shield));
		}

		[Fact]
		public void EquipRandomItemDoesNothingWithoutEquipmentOrItems()
		{
			var first = Db(2, sword);
			Db(3, shield);
			var button = MainScene.Add<EquipRandomItem>("Button");
			// With no equipment set, the click logs nothing; with the first database emptied, the
			// click still takes nothing from database 3.
			Assert.Equal("", Logged(() => button.SendMessage("OnClick")));
			first.items.Clear();
			InvEquipment hero = button.equipment = MainScene.Add<InvEquipment>("Hero");
			Assert.Equal("", Logged(() => button.SendMessage("OnClick")));
			Assert.Null(hero.GetItem(Shield));
		}

		[Fact]
		public void UIEquipmentSlotShowsItsItemAndSwapsItOnClick()
		{
			var hero = MainScene.Add<InvEquipment>("Hero");
			InvGameItem worn = new InvGameItem(0, sword), held = new InvGameItem(0, sword) { quality = InvGameItem.Quality.Epic };
			hero.Equip(worn);
			var slot = MainScene.Add<UIEquipmentSlot>("Slot");
			slot.equipment = hero;
			slot.slot = Weapon;
			slot.label = slot.gameObject.AddComponent<UILabel>();
			EngineHost.Frame();
			// A sword of default quality is labelled "Sturdy Sword".
			Assert.Equal("Sturdy Sword", slot.label.text);
			UIItemSlot.draggedItem = held;
			slot.SendMessage("OnClick");
			// The click swaps: the held item goes into the slot, and the worn one becomes the
			// dragged item.
			Assert.Same(worn, UIItemSlot.draggedItem);
			EngineHost.Frame();
			Assert.Equal("Epic Sword", slot.label.text);
			slot.equipment = null;
			slot.SendMessage("OnClick");
			// With no equipment set, the click leaves the dragged item as it was.
			Assert.Same(worn, UIItemSlot.draggedItem);
			// draggedItem is static, so it is cleared for the tests that follow.
			UIItemSlot.draggedItem = null;
		}
	}
}
