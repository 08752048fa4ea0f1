/*
 * Checks that a DPlayer survives a save and load: it fills gold, diamonds, one cat, one item and
 * one furniture piece, saves a Clone through GameSaveLoadHelper under a fresh persistentDataPath,
 * loads the file as DPlayerSave and rebuilds a new DPlayer with FromDPlayerSave before comparing
 * each field.
 */
using System.Collections.Generic;
using System.IO;
using BrinoRel.Util;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// J4: the save written with GameSaveLoadHelper and read back through DPlayer/DPlayerSave.
	public class SaveTests
	{
		[Fact]
		public void SaveRoundTripKeepsGoldDiamondsCatsItemsAndFurniture()
		{
			// A new temp folder per run, so no earlier gd.json can be read back.
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "cats-save-" + System.Guid.NewGuid());
			var player = new DPlayer();
			// A 30-digit value, beyond any 64-bit integer, checks that gold keeps full BigInteger
			// precision.
			player.mGoldcoin.Value = System.Numerics.BigInteger.Parse("123456789012345678901234567890");
			player.mDiamond = 77;
			player.mDMiaoList = new List<DMiao> { new DMiao { id = 100002, lv = 3, mIntimacy = 2, px = 1.5f, mCatAniState = CatAniState.STATE_Sit } };
			player.mDItemList = new List<DItem> { new DItem { id = 20101, count = 4 } };
			player.mDFurnitureList = new List<DFurniture> { new DFurniture { id = 300004, lv = 5 } };

			GameSaveLoadHelper.Save("gd.json", player.Clone());
			var back = new DPlayer();
			back.FromDPlayerSave(GameSaveLoadHelper.Load<DPlayerSave>("gd.json"));

			Assert.Equal(player.mGoldcoin.Value, back.mGoldcoin.Value);
			Assert.Equal(77, back.mDiamond);
			var cat = Assert.Single(back.mDMiaoList);
			Assert.Equal((100002, 3, 2, 1.5f, CatAniState.STATE_Sit), (cat.id, cat.lv, cat.mIntimacy, cat.px, cat.mCatAniState));
			Assert.Equal((20101, 4), (back.mDItemList[0].id, back.mDItemList[0].count));
			Assert.Equal((300004, 5), (back.mDFurnitureList[0].id, back.mDFurnitureList[0].lv));
		}
	}
}
