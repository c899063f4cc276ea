// The host's part: scene 0, the main menu, built in code as the scene file would hold it.
using UnityEngine;
using UnityEngine.UI;

static class MainMenuScene
{
    public static void Create()
    {
        Build.Camera(new Vector3(0, 1, -10), Quaternion.identity);
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        var saveLoad = new GameObject("GameController").AddComponent<SaveLoadController>();
        saveLoad.deleteDialog = Build.Dialog("DeleteDialog", canvas.transform);

        var animator = Build.Animate(canvas, new AnimatorController()
            .AddState("MainMenu").AddState("LoadMenu").AddState("OptionsMenu")
            .AddTransition(null, "MainMenu", "MainMenu").AddTransition(null, "LoadMenu", "LoadMenu").AddTransition(null, "OptionsMenu", "OptionsMenu"));
        var loading = Build.LoadingScreen(canvas.transform, out var slider);

        var options = Build.Node("OptionsMenu", canvas.transform);
        var on = Build.Sprite("on");
        var off = Build.Sprite("off");
        ToggleController Toggle(string name)
        {
            var go = Build.Node(name, options.transform);
            return Build.Add<ToggleController>(go, ("image", go.AddComponent<Image>()), ("onSprite", on), ("offSprite", off));
        }
        var soundToggle = Toggle("SoundToggle");
        var stabilityToggle = Toggle("StabilityToggle");
        var fpsToggle = Toggle("FpsToggle");
        var menu = Build.Add<MainMenuController>(canvas, ("animator", animator), ("LoadingScreen", loading), ("slider", slider),
            ("SoundSettings", soundToggle), ("StabilitySettings", stabilityToggle), ("FpsSettings", fpsToggle));
        Build.Clicks(soundToggle.gameObject, soundToggle.ToggleClick, menu.SoundSettingClick);
        Build.Clicks(stabilityToggle.gameObject, stabilityToggle.ToggleClick, menu.StabilitySettingClick);
        Build.Clicks(fpsToggle.gameObject, fpsToggle.ToggleClick, menu.FpsSettingClick);
        var optionsMenu = options.AddComponent<OptionsMenuController>();
        var quality = new Button[QualitySettings.names.Length];
        for (int i = 0; i < quality.Length; i++)
        {
            int level = i;
            quality[i] = Build.Button(QualitySettings.names[i] + "QualityButton", options.transform, () => optionsMenu.SetQuality(level));
        }
        Build.Wire(optionsMenu, ("qualityButtons", quality));
        Build.Button("OptionsBackButton", options.transform, menu.ShowMainMenu);

        var main = Build.Node("MainMenu", canvas.transform);
        Build.Button("PlayButton", main.transform, menu.PlayClick);
        Build.Button("LoadButton", main.transform, menu.ShowLoadMenu);
        Build.Button("OptionsButton", main.transform, menu.ShowOptionsMenu);
        Build.Button("QuitButton", main.transform, menu.QuitClick);

        var load = Build.Node("LoadMenu", canvas.transform);
        var item = Build.ListItem<LoadItem>("LoadItem", null, (x, t) =>
        {
            Build.Button("LoadItemButton", t, x.ItemClick);
            Build.Button("LoadItemDeleteButton", t, x.DeleteItemClick);
        });
        Build.Add<LoadMenuController>(load, ("content", Build.Node("LoadList", load.transform)), ("LoadItem", item));
        Build.Button("LoadBackButton", load.transform, menu.ShowMainMenu);
    }
}
