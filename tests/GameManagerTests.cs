using System.Linq;
using Xunit;

public class GameManagerTests
{
    [Fact]
    public void FirstLaunchWritesTheDefaults()
    {
        Start.Scene();
        var game = GameManager.ins;

        Assert.Equal(0, game.GetCoin());
        Assert.Equal(0, game.GetGem());
        var campaign = game.GetCampaignLevel().data;
        Assert.Single(campaign);
        Assert.Equal(LevelType.Unlock, campaign[0].lvType);
        Assert.Equal(-1, game.GetMaxCampaignLevelPass());
        var bosses = game.BossInfor.data;
        Assert.Equal(20, bosses.Count);
        Assert.Equal(LevelType.Unlock, bosses[0].lvType);
        Assert.All(bosses.Skip(1), b => Assert.Equal(LevelType.Lock, b.lvType));
        Assert.Equal(new[] { -1, -1, -1, -1, -1 }, new[] { game.GetWeaponIndex(), game.GetRingIndex(), game.GetHelmetIndex(), game.GetArmorIndex(), game.GetBootIndex() });
        Assert.Empty(game.GetItemInfor());
        Assert.Equal(0, game.GetSkinIndex());
        var skins = game.GetSkinInfor();
        Assert.Equal(game.weaponData.weaponDatas.Count, skins.Count);
        Assert.Equal(EquipmentState.Equip, skins[0].state);
        Assert.All(skins.Skip(1), s => Assert.Equal(EquipmentState.Lock, s.state));
    }
}
