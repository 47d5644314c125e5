// The machines' bonus games (GameConfig's _BG scene names): the title's bonus core on the root object it finds
// itself by name ("BonusGame", or the name its Instance looks for), with the scene's BonusGame, and the scene's other
// root components.
using UnityEngine.Hosting;

public static class BonusScenes
{
    public static SceneDef Add(SceneTable table, string scene, string objectName, string core, params string[] others)
    {
        var def = table.Add(scene, core);
        if (others.Length > 0) table.Add(scene, others);
        string typeName = core.Substring(core.LastIndexOf('.') + 1);
        def.Setup = s =>
        {
            foreach (var go in s.GetRootGameObjects())
            {
                if (go.name != typeName) continue;
                go.name = objectName;
                SceneParts.AddC(go, "BonusGame");   // the scene's BonusGame, alive while the bonus is shown
            }
        };
        return def;
    }
}
