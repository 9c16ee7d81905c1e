/*
 * The board of a stage, loaded over InGameUI: Main on the object "InGamePlay" with the board's
 * sprite (6 x 6 cells of 100 px at scale 0.75, so 96 screen px a cell and the board centred at
 * screen 360,600), the 36 tiles and 36 dev tiles at the cell centres (Tile_<index>, index = y + 6 * x,
 * x the column from the left, y the row from the bottom), the sprites by object kind and level, the
 * excavator, engineer and magician, the sprite movers, effects, rabbits, score pop-ups, the tutorial
 * arrow, the end particle, the fader and the camera.
 */
using UnityEngine;
using static SceneKit;

[SceneBuilder("InGamePlay", 4)]
static class InGamePlaySceneBuilder
{
    // The highest disrupter and dev tile level that the stages use.
    const int MAX_LEVEL = 5;

    static void Build()
    {
        GameObject l_Camera = new GameObject("Main Camera");
        l_Camera.tag = "MainCamera";
        l_Camera.AddComponent<Camera>();
        l_Camera.transform.position = new Vector3(0, 0, -10);

        GameObject l_Prefabs = new GameObject("Prefabs");
        l_Prefabs.SetActive(false);

        GameObject l_Board = new GameObject("InGamePlay");
        l_Board.transform.position = new Vector3(0, -0.3125f, 0);
        l_Board.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        SpriteRenderer l_BoardRenderer = l_Board.AddComponent<SpriteRenderer>();
        l_BoardRenderer.sprite = new Sprite("Board", 600, 600);
        Main l_Main = l_Board.AddComponent<Main>();

        // Sprites: objects by kind (0 empty, 1-16 nature, 17-32 city, 33-35 items, 36 rabbit), the rest by level.
        l_Main.m_ObjSprite = new Sprite[37];
        l_Main.m_ObjSprite[0] = Blank("Empty");
        for (int i = 1; i <= 16; i++)
        {
            l_Main.m_ObjSprite[i] = Blank("Nature_" + i);
            l_Main.m_ObjSprite[16 + i] = Blank("City_" + i);
        }
        l_Main.m_ObjSprite[33] = Blank("Engineer");
        l_Main.m_ObjSprite[34] = Blank("Excavator");
        l_Main.m_ObjSprite[35] = Blank("Magician");
        l_Main.m_ObjSprite[36] = Blank("Rabbit");
        l_Main.m_DeactivatedSprite = Levels("Deactivated");
        l_Main.m_DistrupterSprite_Desert = Levels("Desert");
        l_Main.m_DistrupterSprite_Flood = Levels("Flood");
        l_Main.m_DistrupterSprite_Ghost = Levels("Ghost");
        l_Main.m_DevTileSprite_Stone = Levels("Stone");
        l_Main.m_DevTileSprite_Steel = Levels("Steel");
        l_Main.m_DevTileSprite_Wasteland = Levels("Wasteland");
        l_Main.m_DevTileSprite_Wasteland[0] = Blank("Ground");

        // Tiles: the ghost's fall by a level and its death end with the events OnMapTile waits on.
        Transform l_DevTiles = new GameObject("DevTiles").transform;
        l_DevTiles.SetParent(l_Board.transform, false);
        Transform l_Tiles = new GameObject("Tiles").transform;
        l_Tiles.SetParent(l_Board.transform, false);
        l_Main.m_DevTile = new SpriteRenderer[36];
        l_Main.m_OnTile = new SpriteRenderer[36];
        for (int i = 0; i < 36; i++)
        {
            Vector3 l_Cell = new Vector3(i / 6 - 2.5f, i % 6 - 2.5f, 0);
            l_Main.m_DevTile[i] = Renderer(string.Format("DevTile_{0:00}", i), l_DevTiles, l_Cell);
            l_Main.m_OnTile[i] = Renderer(string.Format("Tile_{0:00}", i), l_Tiles, l_Cell);
            l_Main.m_OnTile[i].gameObject.AddComponent<OnMapTile>();
            Animator l_Ghost = l_Main.m_OnTile[i].gameObject.AddComponent<Animator>();
            l_Ghost.AddState("G1D", 20, 0, "", "OnGhostDyingEnd");
            for (int l_Lv = 2; l_Lv <= MAX_LEVEL; l_Lv++) l_Ghost.AddState("G" + l_Lv + "D", 20, 0, "", "OnGhostDowningEnd");
        }

        // Items: Main waits for the excavator's Layer1 to pass its Action state and come back to Idle.
        l_Main.m_ExcavatorNode = Renderer("ExcavatorNode", l_Board.transform, Vector3.zero, "Excavator");
        Animator l_Excavator = l_Main.m_ExcavatorNode.gameObject.AddComponent<Animator>();
        int l_Layer1 = l_Excavator.AddLayer("Layer1");
        l_Excavator.AddState("Idle", 0, l_Layer1, "Idle");
        l_Excavator.AddState("Action", 30, l_Layer1, "Action");
        l_Main.m_EngineerNode = Renderer("EngineerNode", l_Board.transform, Vector3.zero);
        l_Main.m_EngineerNode.gameObject.AddComponent<Animator>();
        l_Main.m_MagicianNode = Renderer("MagicianNode", l_Board.transform, Vector3.zero, "Magician");
        l_Main.m_MagicianNode.gameObject.AddComponent<Animator>();
        l_Main.m_MagicMoveSelection = new SpriteRenderer[4];
        for (int i = 0; i < 4; i++)
            l_Main.m_MagicMoveSelection[i] = Renderer("MagicMoveSelection_" + i, l_Board.transform, Vector3.zero, "MagicMoveSelection");

        l_Main.m_SprMover = new SpriteRenderer[8];
        for (int i = 0; i < 8; i++)
        {
            l_Main.m_SprMover[i] = Renderer("SprMover_" + i, l_Board.transform, Vector3.zero);
            l_Main.m_SprMover[i].gameObject.AddComponent<SpriteMover>().m_Main = l_BoardRenderer;
        }

        l_Main.m_NextObjOnMap = Renderer("NextObjOnMap", l_Board.transform, Vector3.zero);
        l_Main.m_NextObjOnMap.gameObject.AddComponent<Animator>();
        l_Main.m_NextObjOnMap.gameObject.SetActive(false);
        l_Main.m_TryingToPlace = Renderer("TryingToPlace", l_Board.transform, Vector3.zero);
        l_Main.m_TryingToPlace.gameObject.AddComponent<TryingToPlace>();

        // Effects
        l_Main.m_PlaceObjEffect = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            l_Main.m_PlaceObjEffect[i] = new GameObject("PlaceObjEffect_" + i);
            l_Main.m_PlaceObjEffect[i].transform.SetParent(l_Board.transform, false);
            l_Main.m_PlaceObjEffect[i].AddComponent<Animator>();
        }
        l_Main.m_Prefab_Effects = Renderer("Effect", l_Prefabs.transform, Vector3.zero).gameObject;
        l_Main.m_Prefab_Effects.AddComponent<Animator>();
        l_Main.m_Prefab_DistEffect_Desert = DistEffectPrefab("DistEffect_Desert", l_Prefabs.transform);
        l_Main.m_Prefab_DistEffect_Flood = DistEffectPrefab("DistEffect_Flood", l_Prefabs.transform);
        l_Main.m_Effect_End = new GameObject("Effect_End").AddComponent<ParticleSystem>();
        l_Main.m_Effect_End.transform.SetParent(l_Board.transform, false);

        // Rabbits: a move ends with OnMoveEnd, reaching the goal with OnGoalEnd and then OnDisappearEnd.
        l_Main.m_RabbitManager = new GameObject("RabbitManager").AddComponent<RabbitManager>();
        l_Main.m_RabbitManager.transform.SetParent(l_Board.transform, false);
        SpriteRenderer l_Rabbit = Renderer("Rabbit", l_Prefabs.transform, Vector3.zero, "Rabbit");
        Animator l_RabbitAnim = l_Rabbit.gameObject.AddComponent<Animator>();
        l_RabbitAnim.AddState("MOVE", 30, 0, "", "OnMoveEnd").behaviours = new StateMachineBehaviour[] { new RabbitMoveMotion() };
        l_RabbitAnim.AddState("GOAL", 40, 0, "", "OnGoalEnd", "OnDisappearEnd");
        l_Rabbit.gameObject.AddComponent<Rabbit>().m_Animator = l_RabbitAnim;
        l_Main.m_RabbitManager.m_Prefab_Rabbit = l_Rabbit.gameObject;

        l_Main.m_TutorialArrow = Renderer("TutorialArrow", l_Board.transform, Vector3.zero, "TutorialArrow");
        l_Main.m_TutorialArrow.gameObject.AddComponent<TutorialArrow>();
        l_Main.m_TutorialArrow.gameObject.SetActive(false);

        // Score pop-ups and the fader
        GameObject l_Canvas = Node("Canvas_InGamePlay");
        l_Canvas.AddComponent<Canvas>();
        l_Main.m_ScorePUParent = Node("ScorePopUps", l_Canvas.transform);
        l_Main.m_Prefab_ScoreAni = Label("ScorePopUp", l_Prefabs.transform).gameObject;
        l_Main.m_Prefab_ScoreAni.AddComponent<ScorePopUp>();
        l_Main.m_Panel_FadeOutIn = FadePanel(l_Canvas.transform).gameObject;
    }

    static SpriteRenderer Renderer(string p_Name, Transform p_Parent, Vector3 p_LocalPosition, string p_Sprite = null)
    {
        GameObject l_Obj = new GameObject(p_Name);
        l_Obj.transform.SetParent(p_Parent, false);
        l_Obj.transform.localPosition = p_LocalPosition;
        SpriteRenderer l_Renderer = l_Obj.AddComponent<SpriteRenderer>();
        l_Renderer.sprite = p_Sprite == null ? null : Blank(p_Sprite);
        return l_Renderer;
    }

    // Sprites by level 1..MAX_LEVEL, named e.g. Desert_2; level 0 has none.
    static Sprite[] Levels(string p_Name)
    {
        Sprite[] l_Sprites = new Sprite[MAX_LEVEL + 1];
        for (int i = 1; i <= MAX_LEVEL; i++) l_Sprites[i] = Blank(p_Name + "_" + i);
        return l_Sprites;
    }

    static GameObject DistEffectPrefab(string p_Name, Transform p_Parent)
    {
        GameObject l_Obj = Renderer(p_Name, p_Parent, Vector3.zero).gameObject;
        l_Obj.tag = "DistEffect";
        DistEffect l_Effect = l_Obj.AddComponent<DistEffect>();
        l_Effect.m_Sprite_Desert = Levels("DesertEffect");
        l_Effect.m_Sprite_Flood = Levels("FloodEffect");
        return l_Obj;
    }
}

// Stands in for the root motion of the rabbit's MOVE clip: one cell the way the rabbit faces
// (Rabbit.Init flips localScale.x), so the rabbit is seen on the cell it has moved to.
class RabbitMoveMotion : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.transform.localPosition += new Vector3(animator.transform.localScale.x, 0, 0);
    }
}
