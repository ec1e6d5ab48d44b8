/*
 * Checks xDataPrefs saving: plain values and class instances written before Restart must read back
 * after it. ToXml and FromXml round trips check that SerializableDictionary and SerializableList
 * fields don't lose the members that follow them.
 */
using System;
using UnityEngine;
using Xunit;

public class SavedDataTests : World
{
	[Fact]
	public void SavedData_ValuesAndClassInstancesLastAcrossRuns()
	{
		xDataPrefs.Set("UserDocument", "Name", "Ann");
		xDataPrefs.Set("UserDocument", "Cash", 120L);
		var bin = new FBGiftsBin();
		bin.Reqs.Add("friend", "req-1");
		xDataPrefs.SetClassInstance("Gifts", bin);
		var list = new SerializableList<string> { "a", "b" };
		xDataPrefs.SetClassInstance("List", list);
		Restart();

		Assert.Equal("Ann", xDataPrefs.Get<string>("UserDocument", "Name"));
		Assert.Equal(120L, xDataPrefs.Get<long>("UserDocument", "Cash"));
		var read = xDataPrefs.GetClassInstance<FBGiftsBin>("Gifts");
		// Gifts was never filled, so it reads back as an empty dictionary.
		Assert.Empty(read.Gifts);
		Assert.Equal("req-1", read.Reqs["friend"]);
		Assert.Equal(new[] { "a", "b" }, xDataPrefs.GetClassInstance<SerializableList<string>>("List"));
	}

	[Fact]
	public void SerializableDictionary_MembersAfterAFilledDictionaryAreRead()
	{
		var bin = new FBGiftsBin();
		bin.Gifts.Add("ann", "gift-1");
		bin.Reqs.Add("bob", "req-2");

		// The round trip goes through XML without Restart. Filling both dictionaries checks that
		// the second one is still read after a filled first one.
		var read = xDataPrefs.FromXml<FBGiftsBin>(xDataPrefs.ToXml(bin));

		Assert.Equal("gift-1", read.Gifts["ann"]);
		Assert.Equal("req-2", read.Reqs["bob"]);
	}

	public class Loadout
	{
		public string Owner;
		public SerializableList<string> Guns = new SerializableList<string>();
		public int Slots;
		public float Sensitivity;
	}

	/// <summary>
	/// InlineData() gives an empty guns array, which checks that an empty list doesn't swallow
	/// Slots and Sensitivity after it.
	/// </summary>
	[Theory, InlineData("m4", "ak"), InlineData()]
	public void SerializableList_ReadsBackAloneAndAsAFieldWithTheMembersAfterIt(params string[] guns)
	{
		var loadout = new Loadout { Owner = "Ann", Slots = 4, Sensitivity = 1.75f };
		loadout.Guns.AddRange(guns);

		var read = xDataPrefs.FromXml<Loadout>(xDataPrefs.ToXml(loadout));
		var alone = xDataPrefs.FromXml<SerializableList<string>>(xDataPrefs.ToXml(loadout.Guns));

		Assert.Equal(guns, read.Guns);
		Assert.Equal(4, read.Slots);
		Assert.Equal(1.75f, read.Sensitivity);
		Assert.Equal(guns, alone);
	}

	[Fact]
	public void TrialGunModel_RoundTrips()
	{
		// Uses the second RPG gun in the database.
		var gun = new TrialGunModel(ItemsDataBase.Instance.GetAllGunsByType(ItemTypes.RPG)[1]);
		xDataPrefs.SetClassInstance("Trial", gun);
		Restart();

		var read = xDataPrefs.GetClassInstance<TrialGunModel>("Trial");
		Assert.Equal(gun.ID, read.ID);
		Assert.Equal(gun.Date, read.Date);
		// The remaining count is expected to read back as 1.
		Assert.Equal(1, read.RemainCount);
	}
}
