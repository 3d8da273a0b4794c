// 05-Match-Three's special board entities (J21) as the game's asset data names them: their prefabs, linked to the loaded
// assets like the tiles' (Resources: "Special Data", "Tile Data", "Grid Data", "Grid Decoration Data"). Levels 6 to 9 hold them.
using UnityEngine;
using UnityEngine.StandIn;

namespace Host.Scenes
{
    public static partial class MatchThreeScene
    {
        static void SpecialAssets()
        {
            // Tiles: the cake that produces cherries and frees its hoppler, the freed hoppler, the clover, the bomb blocker.
            Link("Cherry", a => a.dataPrefab = TilePrefab());
            Link("Hoppler Tile", a => a.dataPrefab = TilePrefab());
            Link("Clover", a => a.dataPrefab = Engine.Prefab(() => Tile<CloverTile>("Clover").gameObject));
            Link("Bomb Blocker", a => a.dataPrefab = Engine.Prefab(() => Tile<BombBlockerTile>("Bomb Blocker").gameObject));
            Link("Layered Cake", a => a.dataPrefab = Engine.Prefab(() =>
            {
                TileProducerEntityBehaviour cake = Tile<TileProducerEntityBehaviour>("Layered Cake");
                cake.producedSprite = Child<SpriteRenderer>(cake.transform, "producedSprite");
                return cake.gameObject;
            }));

            // Cells and their decorations: the exit the freed hoppler leaves by, the lotus and the gnome's grass.
            Link("Way Out", a => a.dataPrefab = Cell<WayoutGrid>("Way Out", w => w.desiredTileData = Data("Hoppler Tile")));
            Link("Lotus", a => Decoration((GridDecorationData)a, Build.Prefab<Lotus>("Lotus", l => l.gameObject.AddComponent<SpriteRenderer>())));
            Link("Grass", a => Decoration((GridDecorationData)a, Build.Prefab<GridDecoration>("Grass", g => g.gameObject.AddComponent<SpriteRenderer>())));

            // The special entities over the board.
            Link("Hoppler", a => a.dataPrefab = Build.Prefab<Hoppler>("Hoppler", h =>
            {
                h.hopplerTileData = Data("Hoppler Tile");
                h.layeredCakeTileData = Data("Layered Cake");
            }));
            Link("Clover Receiver", a => a.dataPrefab = Build.Prefab<CloverReceiver>("Clover Receiver", r => r.cloverTileData = Data("Clover")));
            Link("Color Switcher", a => a.dataPrefab = Build.Prefab<ColorSwitcher>("Color Switcher",
                s => s.changeColorParticlePrefab = Engine.Prefab(() => new GameObject("ChangeColor"))));
            Link("Water Stream", a => a.dataPrefab = Build.Prefab<WaterStream>("Water Stream"));
            Link("Teleporter", a => a.dataPrefab = Build.Prefab<Teleporter>("Teleporter", t =>
            {
                t.teleportReceiver = Child<TeleportReceiver>(t.transform, "Teleport Receiver");
                t.teleportSpawner = Child<TeleportSpawner>(t.transform, "Teleport Spawner");
            }));
            Link("Gnome", a => a.dataPrefab = Build.Prefab<Gnome>("Gnome", g => g.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite("Gnome")));
        }

        static void Decoration(GridDecorationData data, GameObject prefab)
        {
            data.dataPrefab = prefab;
            data.particleExplosionPrefab = Engine.Prefab(() => new GameObject(data.name + " Explosion"));
        }
    }
}
