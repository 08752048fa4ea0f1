using System.Linq;
using Xunit;

namespace Game.Tests
{
	// J3 rests on the real tables: the default windows, comfort level and gold rate of an empty save.
	public class ConfigTests
	{
		[Fact]
		public void EmptySaveGetsDefaultWindowsComfortLevelOneAndBaseGoldRate()
		{
			Play.FreshProcess();
			CfgDataHelper.Instance.InitData();
			CfgDataHelper.Instance.InitData();
			var helper = DPlayerHelper.Instance;
			helper.InitDefaultFurniture();
			helper.UpdateComfort();
			helper.UpdateGoldcoinPlus();

			Assert.Equal(new[] { (300003, 0), (300004, 0) }, helper.Data.mDFurnitureList.Select(f => (f.id, f.lv)));
			Assert.Equal(1, helper.ComfortLv);
			Assert.Equal(helper.Data.mBasicGoldcoinPlus, (int)helper.Data.mGoldcoinPlus.Value);

			helper.Data.mDFurnitureList[1].lv = 5;
			helper.UpdateComfort();
			Assert.True(helper.ComfortLv > 1);
		}
	}
}
