using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuPagesTests : MenuSceneTest
{
    [Fact]
    public void Scene0GoesBackToMainAndEscapeThereLeavesToTheMenuAfterAnAd()
    {
        // The ad singleton keeps its call log across tests, so it is cleared before counting.
        Start_Admob.Instance.calls.Clear();
        Assets.All_Scripts.Status_Scene.Inst.ADS_first_enter = true;
        Obj("loader").AddComponent<SELNONO_ScenesLoader>();
        var scene0 = Fill(Obj("scene0").AddComponent<Scene0Controller>());
        // The panel is turned off here to show that the scene turns it on at start.
        scene0.main_Panel.SetActive(false);
        EngineHost.Frame();
        Assert.True(scene0.main_Panel.activeSelf);
        scene0.Back_bt();
        Assert.Equal("Main", Application.loadedLevelName);

        var ui = Obj("ui");
        // The object is inactive while its private fields are set, so its components wake with
        // those fields in place.
        ui.SetActive(false);
        var buttons = ui.AddComponent<Main_UI_Button_Controller>();
        Set(buttons, "Settings_panel", Obj("settings"));
        Set(buttons, "Button_Show_invi", Obj("show").AddComponent<Image>().gameObject);
        Set(buttons, "Button_Create_inv", Obj("create").AddComponent<Image>().gameObject);
        ui.AddComponent<ExitScript>();
        ui.SetActive(true);
        EngineHost.Frame();
        Input.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // The menu is left through an interstitial, with the small banner hidden first.
        Assert.Equal(new[] { "Hide_Small_Baner", "Show_Inter_default" }, Start_Admob.Instance.calls);
    }

    /// <summary>
    /// The inner size after padding is 290 × 190. With three columns, cells are (290 − 2·10)/3 = 90
    /// wide, and 7 cells make 3 rows of (190 − 20)/3. With two rows, cells are (190 − 10)/2 = 90
    /// high, and 7 cells make 4 columns of (290 − 30)/4 = 65.
    /// </summary>
    [Theory]
    [InlineData(true, 3, 90, 170 / 3f)]
    [InlineData(false, 2, 65, 90)]
    public void TheGridCellsFillTheRectForTheFixedColumnsOrRows(bool columns, int count, float width, float height)
    {
        var grid = new GameObject("grid", typeof(RectTransform)).AddComponent<AutoGridLayout>();
        grid.rectTransform.sizeDelta = new Vector2(300, 200);
        grid.spacing = new Vector2(10, 10);
        grid.padding = new RectOffset { left = 4, right = 6, top = 3, bottom = 7 };
        Set(grid, "m_IsColumn", columns);
        Set(grid, columns ? "m_Column" : "m_Row", count);
        for (int i = 0; i < 7; i++) Obj("cell", grid.transform);
        grid.CalculateLayoutInputHorizontal();
        Assert.Equal(new Vector2(width, height), grid.cellSize);
    }
}
