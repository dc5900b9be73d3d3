/*
 * Drives the customise screens from a booted home screen and reads their state through reflection
 * on private fields. The character test checks the level, VIP and video locks, then watches three
 * videos to equip a character. It then checks that the home avatar follows after going back. The
 * second test opens the settings-driven screen through CustomiseButton, equips an owned background
 * and pops back to home.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Utils;
using Evrario.Market;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CustomiseTests : GameTest
{
    /// <summary>
    /// Finds a cell on the open character screen by its item's clientID, read from the private
    /// m_cells list; Single throws when no cell or several cells match, which fails the test.
    /// </summary>
    private static DrawItCustomiseCell Cell(string clientID)
    {
        var cells = (List<DrawItCustomiseCell>)Field(Active<DrawItCustomiseScreen>(), "m_cells");
        return cells.Single(c => c.GetCellData().itemAccessor.clientID == clientID);
    }

    [Fact]
    public void CharactersLockByLevelVideoOrVipAndVideosUnlockAndEquipTheAvatar()
    {
        BootToHome();
        // Read before the screen opens, so the last assertion can show that the avatar changed.
        Sprite pencilAvatar = ((Image)Field(Active<HomeScreen>(), "m_avatarImage")).sprite;
        Active<HomeScreen>().OnCharacterPressed();
        Run(0.5f);
        Assert.True(Cell("PencilCharacter").IsCellEquipped());
        Assert.Equal("Reach level 3", ((Text)Field(Cell("CatCharacter"), "m_unlockAtLevel")).text);
        Assert.False(Cell("CatCharacter").IsCellUnlocked());

        Cell("UnicornCharacter").OnCellPressed();
        Assert.NotNull(Active<PopUpSubscription>());

        // With no network, a video-locked cell opens the no-connection popup instead of an ad;
        // reachability is set back before the videos are watched.
        Application.internetReachability = NetworkReachability.NotReachable;
        Cell("RobotCharacter").OnCellPressed();
        Assert.NotNull(Active<PopupNoConnection>());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Each press plus 1.5 s of frames lets one ad reward land, so the saved count goes 1, 2, 3
        // while the cell is still locked before each press; after the third reward the robot is
        // equipped.
        for (int i = 1; i <= 3; i++)
        {
            Assert.False(Cell("RobotCharacter").IsCellUnlocked());
            Cell("RobotCharacter").OnCellPressed();
            Run(1.5f);
            Assert.Equal(i, SaveDataManager.GetInt("VIDEO_REWARD_KEY_", "RobotCharacter"));
        }
        Assert.True(Cell("RobotCharacter").IsCellEquipped());
        Assert.True(Cell("PencilCharacter").IsCellUnlocked() && !Cell("PencilCharacter").IsCellEquipped());

        Active<DrawItCustomiseScreen>().OnBackButtonPressed();
        Run(1.5f);
        var robot = (CharacterThemeAccessor)InventoryItemThemeManager.Instance.GetItemInformation("RobotCharacter");
        Sprite avatar = ((Image)Field(Active<HomeScreen>(), "m_avatarImage")).sprite;
        Assert.Same(robot.m_characterPortrait, avatar);
        Assert.NotSame(pencilAvatar, avatar);
    }

    [Fact]
    public void XPCustomiseScreenListsSettingsCategoriesEquipsOwnedItemsAndPopsOnBack()
    {
        BootToHome();
        CustomiseButton button = Active<CustomiseButton>();
        // Points the button at the screen named CustomiseScreen before it is pressed.
        SetField(button, "m_customiseScreenName", "CustomiseScreen");
        button.OnCustomisePressed();
        Run(0.5f);
        Category category = Active<Category>();
        Assert.Equal("Backgrounds", ((Text)Field(category, "m_title")).text);
        InventoryItemCellBase[] cells = ((List<InventoryItemCellBase>)Field(category, "m_cells")).ToArray();
        SetField(cells[0], "m_equipButton", null); // a cell drawn without an equip button
        // Refresh has to run without throwing on a cell whose equip button is null.
        cells[0].Refresh();
        Assert.Equal(new[] { "BackgroundPlain", "BackgroundDots", "BackgroundStars" }, cells.Select(c => ((LanneVik.InventoryItem)Field(c, "m_item")).code));
        Assert.Equal(new[] { InventoryItemCellBase.CellState.EQUIPPED, InventoryItemCellBase.CellState.UNLOCKED, InventoryItemCellBase.CellState.LOCKED },
            cells.Select(c => c.GetState()));

        // Pressing the locked third cell changes no state; pressing the owned second cell equips
        // it and leaves the first one unlocked.
        cells[2].OnCellPressed();
        cells[1].OnCellPressed();
        Assert.Equal(new[] { InventoryItemCellBase.CellState.UNLOCKED, InventoryItemCellBase.CellState.EQUIPPED, InventoryItemCellBase.CellState.LOCKED },
            cells.Select(c => c.GetState()));
        Assert.True(InventoryItemThemeManager.Instance.IsItemEquipped(InventoryItemManager.Instance.GetInventoryItem("BackgroundDots")));

        Active<CustomiseScreen>().OnBackButtonPressed();
        Run(2.5f);
        Assert.Null(Active<CustomiseScreen>());
        Assert.Same(Active<HomeScreen>(), UI.ScreenManager.Instance.GetCurrentScreen());
    }
}
