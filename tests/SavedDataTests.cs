using System;
using UnityEngine;
using Xunit;

public class SavedDataTests : World
{
	[Fact]
	public void Job22_SavedData_ValuesAndClassInstancesLastAcrossRuns()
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

		var read = xDataPrefs.FromXml<FBGiftsBin>(xDataPrefs.ToXml(bin));

		Assert.Equal("gift-1", read.Gifts["ann"]);
		Assert.Equal("req-2", read.Reqs["bob"]);
	}

	[Fact]
	public void TrialGunModel_RoundTrips()
	{
		var gun = new TrialGunModel(ItemsDataBase.Instance.GetAllGunsByType(ItemTypes.RPG)[1]);
		xDataPrefs.SetClassInstance("Trial", gun);
		Restart();

		var read = xDataPrefs.GetClassInstance<TrialGunModel>("Trial");
		Assert.Equal(gun.ID, read.ID);
		Assert.Equal(gun.Date, read.Date);
		Assert.Equal(1, read.RemainCount);
	}
}
