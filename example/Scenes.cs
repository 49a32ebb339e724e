using I2.Loc;
using Lean.Touch;
using UnityEngine;

/// <summary>
/// The scenes of the game, built in code in their plainest working form: the bootstrap scene (SceneLoader) and
/// "GameplayScene" with the menus, the match and the game's data; and the dev sandbox of the buildings ("Sandbox").
/// </summary>
public static class Scenes
{
    public const string Bootstrap = "Bootstrap";
    public const string Gameplay = "GameplayScene";
    public const string Sandbox = "Sandbox";

    public static void Register()
    {
        Engine.Scenes[Bootstrap] = BuildBootstrap;
        Engine.Scenes[Gameplay] = BuildGameplay;
        Engine.Scenes[Sandbox] = BuildSandbox;
    }

    static void BuildBootstrap()
    {
        SceneKit.Obj("SceneLoader", (Transform)null, typeof(SceneLoader));
    }

    static void BuildGameplay()
    {
        Camera camera = SceneKit.Make<Camera>("Main Camera", null);
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -1000);
        SceneKit.Make<LeanTouch>("LeanTouch", null);
        LanguageSource languages = SceneKit.Make<LanguageSource>("Languages", null);
        languages.Languages.AddRange(new[] { "English", "Polish", "Russian" });

        Transform root = SceneKit.Obj("Scene", (Transform)null).transform;
        GameData.Build(root, camera);
        GameplayController gameplay = MatchScene.Build(root, camera);
        MenuScene.Build(root, camera, gameplay);
    }

    /// <summary>
    /// SandboxTesting with a country's slots and a button for each of its spawn and demolish; and a card to choose
    /// with a button that confirms it as a relic, with the app's settings and audio that the confirm plays through.
    /// </summary>
    static void BuildSandbox()
    {
        Camera camera = SceneKit.Make<Camera>("Main Camera", null);
        camera.transform.position = new Vector3(0, 0, -1000);
        Transform root = SceneKit.Obj("Scene", (Transform)null).transform;
        CamerasManager cameras = SceneKit.Make<CamerasManager>("Cameras", root);
        cameras.cameraCards = cameras.cameraBoard = camera;
        GameData.BuildSettingsAndAudio(root);
        GameData.BuildGlobalConfig(root);
        GameData.BuildCards(root);

        SandboxTesting sandbox = SceneKit.Make<SandboxTesting>("Sandbox", root);
        sandbox.transform.localPosition = new Vector3(960, 640, 0);
        sandbox.Buildings = MatchScene.Slots(sandbox, GameData.BuildingVfxSpawnPrefab(), GameData.BuildingVfxDemolishPrefab());
        sandbox.dustVfxPrefab = SceneKit.Prefab("DustVfx", typeof(ParticleSystem));
        SceneKit.Button("SpawnBuildings", sandbox, sandbox, "SpawnBuildings");
        SceneKit.Button("DemolishBuildings", sandbox, sandbox, "DemolishBuildings");
        sandbox.CardSel = MatchScene.SelectorSlot("Card", sandbox, 0, -300);
        sandbox.CardSel.Activate(new Card(Card.Type.BloodTearSpring));
        SceneKit.Button("SelectCard", sandbox, sandbox, "SelectCard");
    }
}
