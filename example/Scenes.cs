using I2.Loc;
using Lean.Touch;
using UnityEngine;

/// <summary>
/// The two scenes of the game, built in code in their plainest working form: the bootstrap scene (SceneLoader) and
/// "GameplayScene" with the menus, the match and the game's data.
/// </summary>
public static class Scenes
{
    public const string Bootstrap = "Bootstrap";
    public const string Gameplay = "GameplayScene";

    public static void Register()
    {
        Engine.Scenes[Bootstrap] = BuildBootstrap;
        Engine.Scenes[Gameplay] = BuildGameplay;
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
}
