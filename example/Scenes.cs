// The scene table: what Unity's build settings and scene files would hold. Each scene that the code loads by name,
// with the game's own root components it holds (by class name; a class not in the build is reported when the scene loads).
// The first row is the boot scene. Loading a scene gives the components' unset inspector references blank placeholders.
using UnityEngine.Hosting;

public static class Scenes
{
    public static void Register(SceneTable table)
    {
        table.Add("Boot", "NetworkForLogin", "LoadMultLangSetting", "AndroidStub");
    }
}
