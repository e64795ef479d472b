// The start's scene, part two: which objects hold which components, the prefabs, the indexed
// lists and the inspector values the code needs (../shared/notes/scene.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scene
    {
        /// <summary>Components that call GetComponent on each other share one object.</summary>
        static readonly string[][] groups =
        {
            new[] { "Configuration.Config", "Configuration.ConfigHandler", "Configuration.ABTestsManager" },
            new[] { "DailyReward.DailyReward", "DailyReward.Timer", "DailyReward.MinionSpawner", "DailyReward.OpenDailyReward" },
            new[] { "Features.FreeCoinsWithTimer.FreeCoinsWithTimer", "Features.FreeCoinsWithTimer.Timer" },
            new[] { "MinionsCollection.ItemsCollection", "MinionsCollection.MinionsCollection", "MinionsCollection.AutoScroll", "MinionsCollection.DetailsView" },
            new[] { "Tickets.Tickets", "Tickets.ClaimTicketsEffect", "Tickets.TicketForVideo", "Tickets.DropWeaponBox", "Tickets.FastForwardTime", "Tickets.FasterWeaponDrop", "Tickets.MagnetMerge" },
            new[] { "GameEvents.GameEvents", "GameEvents.BoxesSpawner", "GameEvents.WeaponBox.WeaponBoxManager", "GameEvents.TwoInOne.TwoInOneManager", "GameEvents.WeaponBox.WeaponBoxSpawner", "GameEvents.TwoInOne.TwoInOneBoxSpawner" },
            new[] { "Pinata.Pinata", "Pinata.Timer", "Pinata.VideoWatchedEffect" },
            new[] { "PickABoxMinigame.Game", "PickABoxMinigame.CoinsReward" },
            new[] { "Purchase.SpecialOffer", "Purchase.DontShowForNextHours" },
            new[] { "SharingBoxSpawner", "Share", "ShareReward" },
            new[] { "RateMeBoxSpawner", "RateMe" },
            new[] { "TutorialManager", "TutorialAnimationPanel" },
            new[] { "WelcomeBack", "WelcomeBackABTestEarnings" },
            new[] { "Map", "MapSettings" },
            new[] { "Prestige.GoldPrestige", "Prestige.PrestigeEffect" },
            new[] { "Prestige.StarsPrestige", "Prestige.PrestigeEffect" },
        };

        /// <summary>Types that live only on prefabs, on items of a list, or once per referring field.</summary>
        static readonly string[] notStandalone =
        {
            "Minion", "Crate", "Cell", "CoinsProduce", "Fusion", "NewFusion", "GameEvents.GameEvent", "GameEvents.GameEventObject",
            "GameEvents.DestroyBoxSlider", "GemsRain.FallingGem", "Features.ScreenTap.ScreenTapObject", "Cloud", "PickABoxMinigame.Box",
            "DailyReward.Reward", "MinionsCollection.Item", "ShopMinionItem", "Upgrades.UpgradeUIItem", "MysteryBoxCrate",
            "WatchToGetMinionCrate", "RemoveBoxAndMakeCellEmptyOnClick", "StickyFinger.BoxButton", "Engine.MinionDraggingHelper",
            "ParticleMoveToTarget", "ParticleMoveToTarget2", "ParticleMoveToTarget3", "MoveParticles", "ShineEffect",
            "Features.VideoNotAvailableBadge", "RewardEffect", "Upgrades.OfflineProductionCurrentPercents", "Tickets.TicketActivated",
            "Prestige.PrestigeEffect", "PlayAnimationOnEnable", "PlayAnimationOnActivate",
        };

        /// <summary>
        /// Creates the scene's standalone objects. The order of creation here is the start order:
        /// sound, game and UI managers first, then each group, then every remaining concrete
        /// MonoBehaviour, with Music and Save last. Other builders look these objects up through
        /// Get, so this must run before them.
        /// </summary>
        static void BuildObjects()
        {
            // Start order: the sound and the counters before everything, the save loader after.
            Object("SoundManager", typeof(SoundManager), typeof(AudioSource));
            // GameManager and UIManager come right after the sound, ahead of every group and every
            // type found by reflection.
            Object("GameManager", typeof(GameManager));
            Object("UIManager", typeof(UIManager));
            // Each group becomes one object carrying all of its types. The object is named after
            // the last dotted part of the first entry, so "Configuration.Config" gives an object
            // called "Config". PrestigeEffect appears in two groups, so GoldPrestige and
            // StarsPrestige each get their own instance.
            foreach (string[] group in groups)
            {
                // T turns each type-name string into its Type before Object adds the components.
                Object(group[0].Split('.').Last(), group.Select(T).ToArray());
            }
            // Every type that already has a home is collected here: the grouped types, the
            // prefab-only and list-only types, the three early objects and Save. The reflection
            // loop below then skips them, which keeps them from getting a second standalone
            // object. Save is in the set so that it can still be created last.
            var placed = new HashSet<Type>(groups.SelectMany(g => g).Concat(notStandalone).Concat(new[] { "SoundManager", "GameManager", "UIManager", "Save" }).Select(T));
            // Types are sorted by full name, so the objects are created in the same order on every
            // run, whatever order the assembly reports them in.
            foreach (Type type in game.GetTypes().OrderBy(t => t.FullName))
            {
                // Only concrete, non-generic behaviours get an object. Anything derived from
                // UpgradeBase is left out, because BuildPrefabs and BuildStructure create the
                // upgrades and put them in their slots.
                if (typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericType
                    && !placed.Contains(type) && !typeof(Upgrades.UpgradeBase).IsAssignableFrom(type))
                {
                    // The object takes the type's short name, so two types with the same Name in
                    // different namespaces get objects with the same name.
                    Object(type.Name, type);
                }
            }
            // Music is created before the lookup on the next line, because GameObject.Find only
            // sees objects that already exist and are active.
            Object("Music", typeof(AudioSource));
            // Settings gets two sources: the new Music object's AudioSource for music, and the
            // SoundManager's own AudioSource for effects.
            Set(Get<Settings>(), "MusicAudioSource", GameObject.Find("Music").GetComponent<AudioSource>());
            // This is the AudioSource added to SoundManager together with it at the top of this
            // method.
            Set(Get<Settings>(), "SoundAudioSource", Get<SoundManager>().GetComponent<AudioSource>());
            // Save is created after every other object, as the start-order comment requires, so it
            // comes after everything it loads into.
            Object("Save", typeof(Save));
            // Each name may match nothing. GameObject.Find then returns null and the ?. skips that
            // panel instead of throwing.
            foreach (string panel in new[] { "Game", "RateMeStars", "MopubTestPanel" })
            {
                // Panels that are closed when the scene opens.
                GameObject.Find(panel)?.SetActive(false);
            }
        }

        /// <summary>
        /// Builds the prefabs and the per-type template objects and stores each one in the manager
        /// field that spawns it. This uses Get, so BuildObjects must already have created those
        /// managers.
        /// </summary>
        static void BuildPrefabs()
        {
            // The minion prefab is also kept in a local variable, because its Image, CanvasGroup
            // and Animator have to sit on the same object as Minion.
            GameObject minion = Prefab("MinionPrefab", typeof(Minion), typeof(Image), typeof(CanvasGroup), typeof(Animator));
            Set(Get<MinionsManager>(), "MinionPrefab", minion);
            // CratePrefab and GiftPrefab are separate prefabs that both carry Crate.
            Set(Get<CratesManager>(), "CratePrefab", Prefab("CratePrefab", typeof(Crate)));
            Set(Get<CratesManager>(), "ShadowPrefab", Prefab("ShadowPrefab"));
            // The fusion prefab carries FusionAnimation, which ends its own effect through
            // Fusion.RemoveEffect half a second after Start.
            Set(Get<CratesManager>(), "FusionPrefab", Prefab("FusionPrefab", typeof(Fusion), typeof(FusionAnimation)));
            Set(Get<GiftBox>(), "GiftPrefab", Prefab("GiftPrefab", typeof(Crate)));
            // One gem prefab is shared by both MoreGems upgrades, the coins one and the gems one.
            GameObject gem = Prefab("GemPrefab", typeof(CoinsProduce));
            // The two MoreGems types have the same short name, so the holder is named with
            // FullName to keep the two objects apart.
            foreach (Type type in new[] { typeof(Upgrades.For_Coins.MoreGems), typeof(Upgrades.For_Gems.MoreGems) })
            {
                // These holders are the instances BuildStructure finds again for upgrade slots 2
                // and 6, so the GemPrefab set here stays on the upgrades that end up in the list.
                GameObject holder = Object("Upgrade" + type.FullName, type);
                Set(holder.GetComponent(type), "GemPrefab", gem);
            }
            // The loop adds one prefab for each EventType value. Each prefab carries the event,
            // its object, the animator, the image and the destroy slider together.
            var boxes = new List<GameEvents.GameEvent>();
            foreach (GameEvents.EventType kind in Enum.GetValues(typeof(GameEvents.EventType)))
            {
                GameObject box = Prefab(kind + "Box", typeof(GameEvents.GameEvent), typeof(GameEvents.GameEventObject), typeof(Animator), typeof(Image), typeof(GameEvents.DestroyBoxSlider));
                // The prefab's EventType is set here, so a spawned box knows which event it runs.
                box.GetComponent<GameEvents.GameEvent>().EventType = kind;
                boxes.Add(box.GetComponent<GameEvents.GameEvent>());
            }
            var spawner = Get<GameEvents.BoxesSpawner>();
            // boxes holds one box an EventType value, in the enum's order.
            GameEvents.GameEvent Box(GameEvents.EventType kind) => boxes[(int)kind];
            // The same GameEvent instances are used in several fields, so weaponsBox,
            // freeWeaponBox and the first entry of boxPrefabs all refer to one WeaponBox prefab.
            Set(spawner, "boxPrefabs", new List<GameEvents.GameEvent> { Box(GameEvents.EventType.WeaponBox), Box(GameEvents.EventType.MagnetBox), Box(GameEvents.EventType.CoinsBox) });
            Set(spawner, "weaponsBox", Box(GameEvents.EventType.WeaponBox));
            Set(spawner, "magnetBox", Box(GameEvents.EventType.MagnetBox));
            Set(spawner, "coinsBox", Box(GameEvents.EventType.CoinsBox));
            Set(spawner, "speedBoostBox", Box(GameEvents.EventType.SpeedBoostBox));
            Set(spawner, "freeWeaponBox", Box(GameEvents.EventType.WeaponBox));
            // This spawner's field holds the prefab's GameObject, not its GameEvent component.
            Set(Get<GameEvents.WeaponBox.WeaponBoxSpawner>(), "weaponBoxPrefab", Box(GameEvents.EventType.WeaponBox).gameObject);
            Set(Get<GameEvents.TwoInOne.TwoInOneBoxSpawner>(), "weaponBoxPrefab", Box(GameEvents.EventType.TicketsBox).gameObject);
            // The sticky-finger box carries a Button and an Animator beside its BoxButton.
            Set(Get<StickyFinger.BoxSpawner>(), "BoxPrefab", Prefab("StickyFingerBox", typeof(StickyFinger.BoxButton), typeof(Button), typeof(Animator)));
            // The rate-me and share boxes leave their cell when tapped.
            Set(Get<RateMeBoxSpawner>(), "rateMeBoxPrefab", Prefab("RateMeBox", typeof(Button), typeof(Animator), typeof(RemoveBoxAndMakeCellEmptyOnClick)));
            // Like the rate-me box, the sharing box removes itself and empties its cell when
            // tapped, but it has no Animator.
            Set(Get<SharingBoxSpawner>(), "sharingBoxPrefab", Prefab("SharingBox", typeof(Button), typeof(RemoveBoxAndMakeCellEmptyOnClick)));
            Set(Get<GemsRain.GemsRain>(), "gemPrefab", Prefab("FallingGem", typeof(GemsRain.FallingGem), typeof(Button)));
            // tapObj holds the ScreenTapObject component rather than its GameObject, so the
            // component is taken from the prefab here.
            Set(Get<Features.ScreenTap.ScreenTap>(), "tapObj", Prefab("ScreenTapObject", typeof(Features.ScreenTap.ScreenTapObject), typeof(Animator)).GetComponent<Features.ScreenTap.ScreenTapObject>());
            Set(Get<MysteryBox>(), "mysteryBoxCratePrefab", Prefab("MysteryBoxCrate", typeof(MysteryBoxCrate)));
            Set(Get<WatchToGetMinionFromShop>(), "WatchCratePrefab", Prefab("WatchCrate", typeof(WatchToGetMinionCrate)));
            // The clouds list has a single entry, so every spawned cloud comes from this one
            // prefab.
            Set(Get<CloudsManager>(), "CloudsPrefabsLst", new List<GameObject> { Prefab("Cloud", typeof(Cloud)) });
            Set(Get<Pinata.ClickEffects>(), "clickEffect", Prefab("ClickEffect"));
            // LevelParticles gets a prefab whose only component is a ParticleSystem.
            Set(Get<LevelParticles>(), "ParticlesPrefab", Prefab("LevelParticles", typeof(ParticleSystem)));
            // wExpPrefab is a plain Text prefab used by the collection.
            Set(Get<MinionsCollection.ItemsCollection>(), "wExpPrefab", Prefab("WExp", typeof(Text)));
        }

        /// <summary>
        /// Builds the nested scene structure the managers index into: grid cells, upgrade slots,
        /// weapon tables, tutorial steps, minigame boxes, shop and collection items, store buttons,
        /// achievements and tanks. It reuses objects from BuildObjects and, for the MoreGems slots,
        /// from BuildPrefabs.
        /// </summary>
        static void BuildStructure()
        {
            // The grid: 16 cells, each with exactly 4 children when empty; a weapon goes in at index 1.
            var map = Get<Map>();
            // The grid is a child of Map and holds the GridLayoutGroup that Map keeps in its grid
            // field.
            GameObject grid = Child(map.gameObject, "Grid", typeof(GridLayoutGroup));
            map.grid = grid.GetComponent<GridLayoutGroup>();
            // Map.Cells is rebuilt from scratch, so entry i is the cell named "Cell"+i with
            // CellIndex i.
            map.Cells = new List<Cell>();
            // The children are created in the order Selected, Fusion, Number, CoinsProduce, which
            // gives them indices 0 to 3 in each empty cell.
            for (int i = 0; i < 16; i++)
            {
                // Each cell object carries both Cell and an Image.
                GameObject go = Child(grid, "Cell" + i, typeof(Cell), typeof(Image));
                var cell = go.GetComponent<Cell>();
                cell.CellIndex = i;
                cell.SelectedGO = Child(go, "Selected");
                // The selection and fusion markers start hidden. Only their references are stored
                // on the cell.
                cell.SelectedGO.SetActive(false);
                cell.FusionGO = Child(go, "Fusion", typeof(Animator));
                cell.FusionGO.SetActive(false);
                GameObject badge = Child(go, "Number", typeof(Image));
                badge.SetActive(false); // shown by DisplayNumber when a weapon lands (Cell.FixEmptyCell reads it)
                cell.NumberImage = badge.GetComponent<Image>();
                // The number text sits inside the badge, so hiding the badge hides the number too.
                cell.NumberText = Child(badge, "NumberText", typeof(Text)).GetComponent<Text>();
                // The dragging helper is placed under the badge, and its private cell field points
                // back to the cell that owns it.
                Set(Child(badge, "DraggingHelper", typeof(Engine.MinionDraggingHelper)).GetComponent<Engine.MinionDraggingHelper>(), "cell", cell);
                GameObject produce = Child(go, "CoinsProduce", typeof(CoinsProduce));
                // The CoinsProduce child also holds the two texts the cell writes to, the static
                // production text and the debug text.
                cell.CoinsProduce = produce.GetComponent<CoinsProduce>();
                cell.StaticCoinsProduceText = Child(produce, "StaticCoinsProduceText", typeof(Text)).GetComponent<Text>();
                cell.DebugText = Child(produce, "DebugText", typeof(Text)).GetComponent<Text>();
                map.Cells.Add(cell);
            }
            // Map's layout lists each hold one entry: 200 by 200 cells, 20 units of spacing and no
            // left or top padding.
            map.CellSize = new List<Vector2> { new Vector2(200f, 200f) };
            map.Spacing = new List<Vector2> { new Vector2(20f, 20f) };
            map.PaddingLeft = new List<int> { 0 };
            map.PaddingTop = new List<int> { 0 };

            // Upgrades [0]..[10] in the order the code reads them, each with its UI row.
            var upgradesManager = Get<Upgrades.UpgradesManager>();
            // The index in this array is the slot index the code reads. Slots 0 to 5 cost coins
            // and slots 6 to 10 cost gems; slot 7 is the base UpgradeBase type itself.
            Type[] slots =
            {
                typeof(Upgrades.FasterBoxes), typeof(Upgrades.BetterBoxes), typeof(Upgrades.For_Coins.MoreGems), typeof(Upgrades.DoubledBoxes),
                typeof(Upgrades.ExtraTierBox), typeof(Upgrades.For_Coins.OfflineProduction), typeof(Upgrades.For_Gems.MoreGems),
                typeof(Upgrades.UpgradeBase), typeof(Upgrades.For_Gems.MoreGold), typeof(Upgrades.For_Gems.OfflineProduction), typeof(Upgrades.For_Gems.MoreStorms),
            };
            // The upgrades list is replaced, so this list is rebuilt with one entry per slot, in
            // slot order.
            upgradesManager.Upgrades = new List<Upgrades.UpgradeBase>();
            for (int i = 0; i < slots.Length; i++)
            {
                // A found instance is reused. For slots 2 and 6 this is the MoreGems holder from
                // BuildPrefabs, which already carries its gem prefab.
                Component existing = Instance(slots[i]);
                // Slot 7 never reuses a found instance and always gets its own new object. Every
                // other slot falls back to a new object named "Upgrade"+i only when no instance
                // exists.
                var upgrade = (Upgrades.UpgradeBase)(existing != null && slots[i] != typeof(Upgrades.UpgradeBase) ? existing : Object("Upgrade" + i, slots[i]).GetComponent(slots[i]));
                // Renaming gives every slot a uniform name, so the holder from BuildPrefabs
                // becomes "Upgrade2" or "Upgrade6".
                upgrade.gameObject.name = "Upgrade" + i;
                // The currency follows from the slot index alone. Slot 5 (coins OfflineProduction)
                // gives false, so Coins; slot 9 (gems OfflineProduction) gives true, so Gems.
                bool gems = i >= 6;
                upgrade.Currency = gems ? Upgrades.Currency.Gems : Upgrades.Currency.Coins;
                // Each upgrade gets its own UI row, and the row carries the same currency as its
                // upgrade.
                GameObject row = Object("UpgradeUIItem" + i, typeof(Upgrades.UpgradeUIItem));
                Set(row.GetComponent<Upgrades.UpgradeUIItem>(), "currency", upgrade.Currency);
                // Slot 5 is the coins offline-production upgrade. Only its row is flagged as
                // offline production and shows the current percent.
                if (i == 5)
                {
                    Set(row.GetComponent<Upgrades.UpgradeUIItem>(), "isOfflineProduction", true);
                    row.AddComponent<Upgrades.OfflineProductionCurrentPercents>();
                }
                // Every UpgradeBase holds a reference to its own row.
                upgrade.UIItem = row.GetComponent<Upgrades.UpgradeUIItem>();
                upgradesManager.Upgrades.Add(upgrade);
            }
            // The level-up reward is a share of the better-boxes price.
            Set(Get<Levels.LevelsManager>(), "betterBoxesUpgrade", upgradesManager.Upgrades[1].UIItem);

            // Weapons: 505 sprites (5 rarities x 101) and names filled by the game's own editor tools.
            var minions = Get<MinionsManager>();
            // Each weapon gets a placeholder sprite named "Weapon0" through "Weapon504".
            minions.Sprites = Enumerable.Range(0, 505).Select(i => new Sprite { name = "Weapon" + i }).ToList();
            minions.Names = new List<string>();
            // Console.Out is saved first, so that whatever the fill methods print is thrown away.
            System.IO.TextWriter console = Console.Out;
            Console.SetOut(System.IO.TextWriter.Null);
            // The five fill calls append to the empty Names list in order.
            minions.FillNamesList1();
            minions.FillNamesList2();
            minions.FillNamesList3();
            minions.FillNamesList4();
            minions.FillNamesList5();
            // Restoring the writer matters beyond this method: Program creates Commands with
            // Console.Out after Scene.Load, and with TextWriter.Null still set, every command's
            // output would be lost.
            Console.SetOut(console);

            // The level-up panel's two reward effects (coins, x-coins) are two objects.
            foreach (string effect in new[] { "coinsRewardEffect", "xCoinsRewardEffect" })
            {
                // Each effect is a child named after its own field. Add returns the RewardEffect
                // component, and that component is what gets stored.
                Set(Get<Levels.LevelsManager>(), effect, Add(Child(Get<Levels.LevelsManager>().gameObject, effect), typeof(RewardEffect)));
            }

            // Tutorial steps in step order.
            var tutorial = Get<TutorialManager>();
            // Ten steps, Step0 to Step9, are created already inactive. Inactive returns the same
            // object, so the array holds the step objects.
            Set(tutorial, "stepsGO", Enumerable.Range(0, 10).Select(i => Inactive(Child(tutorial.gameObject, "Step" + i))).ToArray());
            // Only step 0 gets a Next button. BuildButtons later finds it by the name "Next" for
            // the consent panel.
            Child(tutorial.stepsGO[0], "Next", typeof(Button)).GetComponent<Button>().onClick.AddListener(tutorial.OnClick_Next);

            // Pick-a-box: its boxes are direct children of the game, each animated, its hidden reward a coin with its amount label.
            GameObject pick = Get<PickABoxMinigame.Game>().gameObject;
            // Three boxes, Box0 to Box2, each carrying its own Box component and Animator.
            for (int i = 0; i < 3; i++)
            {
                GameObject box = Child(pick, "Box" + i, typeof(PickABoxMinigame.Box), typeof(Animator));
                Set(box.GetComponent<PickABoxMinigame.Box>(), "rewardGameObject", Child(box, "Reward", typeof(Image)));
                // GetChild(0) is the Reward child created on the line above, so AmountText ends up
                // under the hidden reward.
                Child(box.transform.GetChild(0).gameObject, "AmountText", typeof(Text));
            }
            // The coins reward's effect is a RewardEffect on a child of the minigame object.
            Set(Get<PickABoxMinigame.CoinsReward>(), "rewardEffect", Add(Child(pick, "RewardEffect"), typeof(RewardEffect)));

            // Daily reward: one day cell a reward.
            Set(Get<DailyReward.DailyReward>(), "rewardsLst", Enumerable.Range(0, 7).Select(i => (DailyReward.Reward)Add(Child(Get<DailyReward.DailyReward>().gameObject, "Day" + (i + 1)), typeof(DailyReward.Reward))).ToList());

            // Shop items: one a weapon tier.
            var shop = Get<Shop>();
            // There are 101 shop items, ShopItem0 to ShopItem100, one per weapon tier.
            // BuildButtons later reads this same list to wire each item's watch button.
            Set(shop, "MinionItemsLst", Enumerable.Range(0, 101).Select(i => (ShopMinionItem)Add(Child(shop.gameObject, "ShopItem" + i), typeof(ShopMinionItem))).ToList());

            // Collection: 101 items a rarity.
            var items = Get<MinionsCollection.ItemsCollection>();
            // Each rarity fills its own field, normalItems through diamondItems. Five arrays of
            // 101 come to 505 items, the same as the sprite count.
            foreach (string rarity in new[] { "normal", "bronze", "silver", "gold", "diamond" })
            {
                Set(items, rarity + "Items", Enumerable.Range(0, 101).Select(i => (MinionsCollection.Item)Add(Child(items.gameObject, rarity + "Item" + i), typeof(MinionsCollection.Item))).ToArray());
            }
            // The two rare lists each get seven placeholder sprites.
            Set(items, "rareSpritesList", Enumerable.Range(0, 7).Select(i => new Sprite { name = "Rare" + i }).ToList());
            Set(items, "rareFrameSpritesList", Enumerable.Range(0, 7).Select(i => new Sprite { name = "RareFrame" + i }).ToList());

            // The piñata gets seven sprites and a single confetti animator.
            Set(Get<Pinata.Pinata>(), "pinataSprites", Enumerable.Range(0, 7).Select(i => new Sprite { name = "Pinata" + i }).ToArray());
            Set(Get<Pinata.Pinata>(), "confettiAnimators", new[] { Child(Get<Pinata.Pinata>().gameObject, "Confetti", typeof(Animator)).GetComponent<Animator>() });
            // The number colors get twelve placeholder sprites.
            Set(Get<Engine.CellNumberColor>(), "colorSprites", Enumerable.Range(0, 12).Select(i => new Sprite { name = "Number" + i }).ToArray());
            Set(Get<CloudsManager>(), "SpawnPositions", new List<Transform> { Child(Get<CloudsManager>().gameObject, "SpawnPoint").transform });
            // There are 30 coordinate entries, each with one position at the origin.
            Set(Get<LevelParticles>(), "CellsCoordinates", Enumerable.Range(0, 30).Select(i => new ParticlesCoordinates { CellsPositions = new List<Vector2> { Vector2.zero } }).ToList());

            // Ticket packs and bundles: the store's codeless buttons, wired as the scene wires them.
            var purchaser = Get<Purchase.Purchaser>();
            var offer = Get<Purchase.SpecialOffer>();
            // All three ticket packs call the same purchaser handler. Only the product ID tells
            // them apart.
            IAP("Tickets5", "tickets_5", purchaser.OnSuccesfulPurchaseTicket);
            IAP("Tickets15", "tickets_15", purchaser.OnSuccesfulPurchaseTicket);
            IAP("Tickets50", "tickets_50", purchaser.OnSuccesfulPurchaseTicket);
            // The two bundles call separate handlers on SpecialOffer.
            IAP("GamerBundle", "gamer_bundle", offer.OnSuccessfulPurchaseGamerBundle);
            IAP("MasterBundle", "master_bundle", offer.OnSuccessfulPurchaseMasterBundle);

            // Achievements: one per AchievementsEnum value, in enum order, three tiers each.
            var achievements = Get<Achievements>();
            // The list is rebuilt, with one entry per enum value in GetValues order.
            achievements.AchievementsLst = new List<Achievement>();
            foreach (AchievementsEnum kind in Enum.GetValues(typeof(AchievementsEnum)))
            {
                GameObject row = Child(achievements.gameObject, "Achievement" + kind);
                // Each achievement has three tiers. A kind named K gets the names "K I", "K II"
                // and "K III", rewards of 1000, 10000 and 100000, and points of 5, 25 and 100.
                achievements.AchievementsLst.Add(new Achievement
                {
                    AchievementsEnum = kind,
                    LevelNames = new[] { kind + " I", kind + " II", kind + " III" },
                    Rewards = new double[] { 1000, 10000, 100000 },
                    Points = new[] { 5, 25, 100 },
                    GoldStars = new[] { Child(row, "Star1"), Child(row, "Star2") },
                    NameText = Child(row, "NameText", typeof(Text)).GetComponent<Text>(),
                    DescriptionText = Child(row, "DescriptionText", typeof(Text)).GetComponent<Text>(),
                    RewardText = Child(row, "RewardText", typeof(Text)).GetComponent<Text>(),
                    ProgressText = Child(row, "ProgressText", typeof(Text)).GetComponent<Text>(),
                });
            }

            // The config's debug panel: one text that Config, ConfigHandler and ABTestsManager append to.
            Text debug = Child(Get<Configuration.Config>().gameObject, "DebugText", typeof(Text)).GetComponent<Text>();
            // The same Text instance is assigned to all three components, so their messages end up
            // in one place.
            Set(Get<Configuration.Config>(), "debugText", debug);
            Set(Get<Configuration.ConfigHandler>(), "debugText", debug);
            Set(Get<Configuration.ABTestsManager>(), "debugText", debug);

            // Tanks: 20, the first x10 for 1000 gun parts as the fixed texts say.
            Set(Get<Prestige.StarsPrestige>(), "tankPrestigesList", Enumerable.Range(0, 20).Select(i => new Prestige.TankPrestige { GunsPartCost = 1000 * (i + 1), Xfactor = 10 * (i + 1) }).ToList());
        }

        /// <summary>
        /// Creates a store button for a product. The Button's click starts the purchase through
        /// IAPButton, and a completed purchase calls onComplete with the Product.
        /// </summary>
        static void IAP(string name, string productId, Action<Product> onComplete)
        {
            // Both components go on one new object named name, and the IAPButton is taken back
            // from it.
            var button = (IAPButton)Object(name, typeof(Button), typeof(IAPButton)).GetComponent(typeof(IAPButton));
            button.productId = productId;
            // onPurchaseComplete takes a UnityAction<Product>, and an Action<Product> does not
            // convert to that type, so the call is wrapped in a lambda.
            button.onPurchaseComplete.AddListener(p => onComplete(p));
            // Without this listener, pressing the Button would never call PurchaseProduct.
            button.GetComponent<Button>().onClick.AddListener(button.PurchaseProduct);
        }

        /// <summary>
        /// Deactivates go and returns the same object, so it can be used inline inside a longer
        /// expression.
        /// </summary>
        static GameObject Inactive(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// Sets the inspector values and the start visibility on objects that BuildObjects and
        /// BuildStructure have already made. It ends by calling BuildButtons, so the buttons are
        /// wired after every value here is set.
        /// </summary>
        static void SetValues()
        {
            // The weapon box spawns 18 weapons. The two-in-one spawner is switched on, and event
            // boxes get a 10-second destroy timer.
            Set(Get<GameEvents.WeaponBox.WeaponBoxManager>(), "weaponsToSpawn", 18);
            Set(Get<GameEvents.TwoInOne.TwoInOneBoxSpawner>(), "featureEnable", true);
            Set(Get<GameEvents.GameEvents>(), "DestroyBoxTimer", 10f);
            // The extend offer as the config's defaults have it, before the download has ended.
            Get<Tickets.ExtendBonusForVideo>().FeatureEnabled = true;
            // The extend offer gets a 60-second frequency and is shown with 30 seconds left.
            Get<Tickets.ExtendBonusForVideo>().FrequencyTimerSec = 60;
            Get<Tickets.ExtendBonusForVideo>().SecondsLeftToDisplayOffer = 30;
            // The screens the piñata and the finger helper wait to see closed (UIManager.AllPanelsClosed).
            Set(Get<UIManager>(), "allPanels", EngineLoop.AllObjects().Where(go => new[] { "ShopPanel", "DailyRewardPanel", "WeaponsCollectionPanel", "TicketsPanel", "PrestigePanel", "LevelUpPanel" }.Contains(go.name)).ToList());
            ((Text)GetField(Get<Features.WhatsNew.WhatsNew>(), "versionText")).text = "1.10";
            // What's new buttons are hidden until Init shows them.
            Inactive((GameObject)GetField(Get<Features.WhatsNew.WhatsNew>(), "buttonOnScene"));
            // The settings button is hidden the same way as the on-scene button above it.
            Inactive((GameObject)GetField(Get<Features.WhatsNew.WhatsNew>(), "buttonInSettings"));
            // The special offer's scene button starts hidden. BuildButtons still wires it.
            Inactive(Get<Purchase.SpecialOffer>().ButtonOnScene);
            // The gift feature starts switched on.
            Get<GiftBox>().FeatureActivated = true;
            Get<Share>().MessageToShare = "Merge weapons with me! ";
            Set(Get<Share>(), "linkToPlayMarket", "https://play.google.com/store/apps/details?id=" + Application.identifier);
            Set(Get<Share>(), "linkToAppStore", "https://apps.apple.com/app/idYOUR_APP_ID");
            // The shop's minion image gets an Animator on its own object.
            Get<WatchToGetMinionFromShop>().MinionImage.gameObject.AddComponent<Animator>();
            ((Animator)GetField(Get<Pinata.Pinata>(), "imageAnimator")).gameObject.AddComponent<Image>(); // the piñata's tap image
            // WelcomeBack's panel gets an animated child named PanelAnimator.
            Child(Get<WelcomeBack>().Panel, "PanelAnimator", typeof(Animator));
            // Each name is a MapSettings field, and every device gets the same settings. With 4
            // per row, the 16 cells form 4 rows of 200-unit cells, which is 4×200+3×20 = 860 units
            // across.
            foreach (string device in new[] { "Phone", "Tablet", "iPhone", "iPad" })
            {
                // Every device gets its own settings object, but the values are the same for all
                // four.
                Set(Get<MapSettings>(), device, new DeviceSettings
                {
                    CellSize = new List<Vector2> { new Vector2(200f, 200f) },
                    Spacing = new List<Vector2> { new Vector2(20f, 20f) },
                    PaddingLeft = new List<int> { 0 },
                    PaddingTop = new List<int> { 0 },
                    ConstraightCount = new List<int> { 4 },
                });
            }
            // The animation panel's Next button: in the panel, shown by the panel's animation.
            var animationPanel = Get<TutorialAnimationPanel>();
            // Passing false to SetParent keeps the local position instead of the world position,
            // so the button sits at its own offset inside the panel.
            animationPanel.NextButton.transform.SetParent(animationPanel.AnimationPanel.transform, false);
            // The Next button starts hidden, and its click calls the panel's OnClick_Next.
            ButtonOf(Inactive(animationPanel.NextButton)).onClick.AddListener(animationPanel.OnClick_Next);
            // Each part is moved into the animation panel, hidden, and given an Animator.
            foreach (GameObject part in new[] { animationPanel.Minion1, animationPanel.Minion2, animationPanel.Minion3, animationPanel.Minion4, animationPanel.Minion5, animationPanel.TextGO, animationPanel.Fusion1, animationPanel.Fusion2 })
            {
                part.transform.SetParent(animationPanel.AnimationPanel.transform, false);
                Inactive(part).AddComponent<Animator>();
            }
            // The discovery screen: closed at start, its animated parts, close and hide-known buttons inside it.
            var minions = Get<MinionsManager>();
            // All seven animated parts move into NewMinionDiscGO, so they show and hide with it.
            foreach (Component part in new Component[] { minions.TitleAnim, minions.RaysAnim, minions.MediumCircleAnim, minions.SmallSircleAnim, minions.MinionAnim, minions.NameAnim, minions.TapToContinueAnim })
            {
                part.transform.SetParent(minions.NewMinionDiscGO.transform, false);
            }
            // The minion's animated part gets an Image, and the name's animated part gets a
            // NameText child.
            minions.MinionAnim.gameObject.AddComponent<Image>();
            Child(minions.NameAnim.gameObject, "NameText", typeof(Text));
            // The close and hide-known buttons are private fields, so they are read through
            // GetField.
            var close = (GameObject)GetField(minions, "discoveredCloseButton");
            var hide = (GameObject)GetField(minions, "hideKnowsWeapon");
            // Both buttons go inside the discovery screen, and the checkbox goes inside the hide
            // button.
            close.transform.SetParent(minions.NewMinionDiscGO.transform, false);
            hide.transform.SetParent(minions.NewMinionDiscGO.transform, false);
            // Each button starts hidden and calls its own handler on MinionsManager.
            ButtonOf(Inactive(close)).onClick.AddListener(minions.OnClick_NewMinionDiscovered);
            ButtonOf(Inactive(hide)).onClick.AddListener(minions.OnClick_HideKnownWeapon);
            ((GameObject)GetField(minions, "knownWeaponCheckbox")).transform.SetParent(hide.transform, false);
            // The whole screen is hidden last. Its children keep their own active flags, so they
            // show again when the screen does.
            Inactive(minions.NewMinionDiscGO);
            // The HUD the tutorial reveals (gems in the top bar) is hidden at start.
            var ui = Get<UIManager>();
            // Once the gems display is moved under TopUI, hiding TopUI below also hides the gems,
            // without turning off the gems object itself.
            ui.TotalGemsGO.transform.SetParent(Get<TutorialManager>().TopUI.transform, false);
            // The coins counter, the collection button, the double-coins button, the upgrades
            // button and the top bar all start hidden.
            foreach (GameObject hud in new[] { ui.TotalCoinsGO, ui.MinionsCollectionButton, ui.DoubleCoinsProductionButtonGO, Get<TutorialManager>().UpgradesButtonGO, Get<TutorialManager>().TopUI })
            {
                hud.SetActive(false);
            }
            // Local notifications: one message a slot, its delay in hours (the last message is never sent).
            Get<NotificationsManager>().messagesLst = new List<string> { "Your weapons made coins!", "New weapons are waiting", "Free tickets!", "Come back!" };
            // Hours and messages pair up by index: the first message goes with 8 hours, the second
            // with 24, and so on.
            Get<NotificationsManager>().hoursLst = new List<int> { 8, 24, 48, 72 };
            // The counters' texts as the scene holds them before the first save is loaded.
            Get<UIManager>().TotalCoinsText.text = "0";
            // The gems text starts at "0", like the coins text above it.
            Get<UIManager>().TotalGemsText.text = "0";
            // The frame rate is capped at 30.
            Application.targetFrameRate = 30;
            // This runs last because it wires objects that the lines above have moved and hidden,
            // such as the special offer's button.
            BuildButtons();
        }

        /// <summary>
        /// The buttons the game shows, hides, enables or disables, itself or through its panel, each
        /// wired to its handler (and to what else a scene button does): the button is the guard.
        /// </summary>
        static void BuildButtons()
        {
            // Restart and premium prestige are wired on the objects of their private button
            // images.
            var gold = Get<Prestige.GoldPrestige>();
            Wire(((Image)GetField(gold, "restartBtnImage")).gameObject, gold.OnClick_Prestige);
            Wire(((Image)GetField(gold, "premiumPrestigeBtnImage")).gameObject, gold.OnClick_OpenPremiumPrestigePanel);
            // The spent-tickets button is first moved into the premium panel, then wired, so it
            // shows only when that panel is open.
            Wire(In((GameObject)GetField(gold, "premiumPrestigePanel"), ((Image)GetField(gold, "spentTicketsBtnImage")).gameObject), gold.OnClick_PremiumPrestige);
            var stars = Get<Prestige.StarsPrestige>();
            // The complete restart sits on the stars prestige and calls its own handler.
            Wire(((Image)GetField(stars, "completelyRestartButtonImage")).gameObject, stars.OnClick_CompletelyRestartGame);

            // Free coins and the daily reward: a scene button the game shows from weapons 7 and 6 opens
            // the panel, whose claim the game shows and hides.
            var freeCoins = Get<Features.FreeCoinsWithTimer.FreeCoinsWithTimer>();
            // The free-coins panel is read once here and used as the parent for its claim button.
            var freeCoinsPanel = (GameObject)GetField(freeCoins, "panel");
            // The scene button starts hidden and opens the free-coins panel.
            Wire(Inactive((GameObject)GetField(freeCoins, "button")), freeCoins.OnClick_OpenPanel);
            // The claim button is moved inside the panel, so it only shows while the panel is
            // open.
            Wire(In(freeCoinsPanel, (GameObject)GetField(freeCoins, "claimButton")), freeCoins.OnClick_GetReward);
            var daily = Get<DailyReward.DailyReward>();
            var dailyPanel = (GameObject)GetField(Get<DailyReward.OpenDailyReward>(), "dailyRewardPanel");
            // The daily scene button starts hidden, and its click goes to OpenDailyReward rather
            // than to DailyReward.
            Wire(Inactive((GameObject)GetField(daily, "dailyRewardButton")), Get<DailyReward.OpenDailyReward>().OnClick_OpenPanel);
            // The not-available view is nested in the panel but gets no listener.
            In(dailyPanel, (GameObject)GetField(daily, "rewardNotAvailable"));
            // The claim button is a new child under the reward-available view, so it shows only
            // when that view does.
            Wire(Child(In(dailyPanel, (GameObject)GetField(daily, "rewardAvailable")), "ClaimButton"), daily.OnClick_Claim);

            var levels = Get<Levels.LevelsManager>();
            var levelUpPanel = (GameObject)GetField(levels, "levelUpPanel");
            var interstitials = Get<InterstitialsManager>();
            // Listeners run in the order given: the levels manager collects first, then the
            // interstitials manager reacts to the panel closing.
            Wire(Child(levelUpPanel, "CollectButton"), levels.OnClick_Collect, interstitials.OnClick_CloseLevelUpPanel);
            // The watch button calls only the levels manager.
            Wire(Child(levelUpPanel, "WatchButton"), levels.OnClick_Watch);

            // The Nice button is a child of the watched-result panel.
            Wire(Child((GameObject)GetField(Get<Tickets.ClaimTicketsEffect>(), "watchedPanelResult"), "NiceButton"), Get<Tickets.ClaimTicketsEffect>().OnClick_Nice);

            // The piñata's video double shows with the cards after Continue's reveal.
            var pinata = Get<Pinata.Pinata>();
            // The piñata's double-for-video parent starts hidden.
            GameObject doublePinata = Inactive((GameObject)GetField(pinata, "doublePinataParent"));
            // The video button is moved into the hidden parent, so it appears only when the parent
            // is shown.
            Wire(In(doublePinata, ((RectTransform)GetField(pinata, "rewardedVideoButtonRT")).gameObject), pinata.OnClick_WatchVideoToDoublePinata);

            // Pick-a-box: watch and close show after the pick; close also closes the minigame.
            var reward = Get<PickABoxMinigame.CoinsReward>();
            GameObject pick = reward.gameObject;
            // Watch starts hidden inside the minigame and calls the reward's watch handler.
            Wire(Inactive(In(pick, (GameObject)GetField(reward, "_watchBtnGo"))), reward.OnClick_Watch);
            // Close first runs the reward's handler, then has DeactivateGOWithDelay take the
            // minigame object.
            Wire(Inactive(In(pick, (GameObject)GetField(reward, "_closeBtnGo"))), reward.OnClick_Close, () => Get<DeactivateGOWithDelay>().OnClick_Deactivate(pick));

            // The event box panel: its video part, its free part, paying tickets and close.
            var events = Get<GameEvents.GameEvents>();
            // The event panel's video and free parts are moved into it before their buttons are
            // added.
            var eventPanel = (GameObject)GetField(events, "panel");
            GameObject videoPart = In(eventPanel, (GameObject)GetField(events, "videoPart"));
            GameObject freePart = In(eventPanel, (GameObject)GetField(events, "freePart"));
            // The watch, free and close buttons hide the panel after their handlers run. The
            // tickets button leaves the panel open.
            Wire(Child(videoPart, "WatchButton"), events.OnClick_WatchVideo, () => eventPanel.SetActive(false));
            Wire(Child(eventPanel, "TicketsButton"), events.OnClick_GetForTickets);
            Wire(Child(freePart, "GetForFreeButton"), events.OnClick_GetForFree, () => eventPanel.SetActive(false));
            Wire(Child(eventPanel, "CloseButton"), events.OnClick_Close, () => eventPanel.SetActive(false));

            // The ticket boosts: one buy button each, in the panel that spends tickets.
            var weaponBox = Get<Tickets.DropWeaponBox>();
            var fastForward = Get<Tickets.FastForwardTime>();
            // The spend panel starts hidden and is opened only by the button below.
            var spentTickets = Inactive((GameObject)GetField(weaponBox, "spentTicketsPanel"));
            // The panel is activated before the two open handlers run, so they find it already
            // visible.
            Wire(Child(weaponBox.gameObject, "SpentTicketsButton"), () => spentTickets.SetActive(true), weaponBox.OnSpentTicketsPanelOpen, fastForward.OnSpentTicketsPanelOpen);
            // Both buy buttons are moved into the spend panel and renamed after their boost.
            Wire(Named(In(spentTickets, ((Image)GetField(weaponBox, "buyButton")).gameObject), "DropWeaponBoxButton"), weaponBox.OnClick_Activate);
            Wire(Named(In(spentTickets, ((Image)GetField(fastForward, "buyButton")).gameObject), "FastForwardTimeButton"), fastForward.OnClick_Activate);
            // Magnet merge and faster weapon drop get new buttons in the same panel.
            Wire(Child(spentTickets, "MagnetMergeButton"), Get<Tickets.MagnetMerge>().OnClick_Activate);
            Wire(Child(spentTickets, "FasterWeaponDropButton"), Get<Tickets.FasterWeaponDrop>().OnClick_Activate);

            // Welcome back: double for a video, close (collect) shown a second later, the doubled panel's collect;
            // either end opens the select-offer panel a second later.
            var welcome = Get<WelcomeBack>();
            var offer = Get<Purchase.SpecialOffer>();
            // Double runs WelcomeBack's handler only.
            Wire(Child(welcome.Panel, "DoubleButton"), welcome.OnClick_Double);
            // Close starts hidden inside the panel. On press it plays the coin effect, hides the
            // panel, then tells the special offer that the welcome-back panel closed.
            Wire(Inactive(In(welcome.Panel, welcome.CloseButton)), welcome.OnClick_PlayCoinEffect, () => welcome.Panel.SetActive(false), offer.OnClick_CloseWelcomeBackPanel);
            // The doubled panel's collect plays the triple effect, hides that panel, then notifies
            // the offer.
            Wire(Child(welcome.DoubledPanel, "CollectButton"), welcome.OnClick_PlayTripleCoinEffect, () => welcome.DoubledPanel.SetActive(false), offer.OnClick_CloseWelcomeBackPanel);

            // The select-offer panel: the offer button fills and opens it, its close (the snooze's) closes it.
            var selectOfferPanel = (GameObject)GetField(offer, "selectOfferPanel");
            var dontShow = Get<Purchase.DontShowForNextHours>();
            // The snooze component's obj field is given the select-offer panel.
            Set(dontShow, "obj", selectOfferPanel);
            // The panel's close button calls only the snooze handler.
            Wire(Child(selectOfferPanel, "CloseButton"), dontShow.OnClosePanel);
            // The offer's handler runs before the panel is shown, so the content is filled in
            // before it becomes visible.
            Wire(offer.ButtonOnScene, offer.OnClick_OpenSelectOfferPanel, () => selectOfferPanel.SetActive(true));

            // Sharing: the share panel's button, then the reward panel's coin.
            var share = Get<Share>();
            // The share button is a new child of the share panel.
            Wire(Child((GameObject)GetField(share, "sharePanel"), "ShareButton"), share.OnClick_Share);
            var shareReward = Get<ShareReward>();
            // The reward coin is moved into the reward panel and pays out through ShareReward.
            Wire(In((GameObject)GetField(shareReward, "rewardPanel"), (GameObject)GetField(shareReward, "rewardCoin")), shareReward.OnClick_GetReward);

            // The piñata's video result closes through its effect, shown for a second after the video.
            var videoResult = Inactive((GameObject)GetField(pinata, "xCoinsTextVideoResult"));
            // The video-result icon is hidden along with its text.
            Inactive((GameObject)GetField(pinata, "xCoinsIconVideoResult"));
            // The close button sits inside the hidden result text and calls the video-watched
            // effect.
            Wire(Child(videoResult, "CloseEffectButton"), Get<Pinata.VideoWatchedEffect>().OnClick_CloseEffect);

            var finger = Get<GoldenFinger>();
            // The golden finger's start panel hides after its try-for-free handler runs.
            Wire(Child(finger.StartPanel, "TryForFreeButton"), finger.OnClick_TryForFree, () => finger.StartPanel.SetActive(false));

            // Offers for a video, each in its panel.
            var upgradeForVideo = Get<Upgrades.UpgradeForVideoIfNotEnoughCoins>();
            // The watch button sits in the upgrade-for-video offer's own panel.
            Wire(Child((GameObject)GetField(upgradeForVideo, "panel"), "WatchButton"), upgradeForVideo.OnClick_WatchVideo);
            // The upgrades panel's close (the upgrade rows stay where they are) also closes that offer.
            var upgrades = Get<Upgrades.UpgradesManager>();
            // The upgrades close button runs three listeners in order: the manager's close, the
            // video offer's close, then the interstitials manager.
            Wire(Child(upgrades.gameObject, "UpgradesCloseButton"), upgrades.OnClick_CloseUpgradesPanel, upgradeForVideo.OnCloseUpgradesPanel, interstitials.OnClick_CloseUpgradesPanel);
            var extend = Get<Tickets.ExtendBonusForVideo>();
            // The extend-bonus watch button sits in that offer's panel.
            Wire(Child((GameObject)GetField(extend, "panel"), "WatchButton"), extend.OnClick_WatchVideo);
            // The daily timer's video button is moved into the daily reward panel.
            Wire(In(dailyPanel, (GameObject)GetField(Get<DailyReward.Timer>(), "watchVideoBtn")), Get<DailyReward.Timer>().OnClick_WatchVideo);
            // DoubleCoinsProduction's watch button is its existing WatchBtnGO.
            Wire(Get<DoubleCoinsProduction>().WatchBtnGO, Get<DoubleCoinsProduction>().OnClick_Watch);

            // The shop's open button also refreshes the free gift, whose button the gift shows once unlocked.
            var gift = Get<GiftBox>();
            // The shop button runs the watch-for-minion handler first, then the gift's shop-open
            // handler.
            Wire(Child(Get<Shop>().gameObject, "ShopButton"), Get<WatchToGetMinionFromShop>().OnClick_OnShopOpen, gift.OnShopOpen);
            // The gift button starts hidden and claims the gift.
            Wire(Inactive(gift.ButtonGO), gift.OnClick_GetGift);

            // The shop's watch buttons show on the item the shop offers; a collection item's upgrade once it is set up.
            foreach (ShopMinionItem item in (List<ShopMinionItem>)GetField(Get<Shop>(), "MinionItemsLst"))
            {
                // Each shop item's watch object starts hidden and calls that item's own handler.
                Wire(Inactive((GameObject)GetField(item, "watchGO")), item.OnClick_Watch);
            }
            // Passing true includes inactive children, so all 505 collection items are wired even
            // when an object is inactive.
            foreach (MinionsCollection.Item item in Get<MinionsCollection.ItemsCollection>().GetComponentsInChildren<MinionsCollection.Item>(true))
            {
                // Each collection item's upgrade button starts hidden and calls that item's
                // upgrade handler.
                Wire(Inactive(item.UpgradeButton.gameObject), item.OnClick_Upgrade);
            }
            var details = Get<MinionsCollection.DetailsView>();
            var detailsPanel = (GameObject)GetField(details, "panel");
            // Next and previous are moved into the details panel before they are wired.
            Wire(In(detailsPanel, (GameObject)GetField(details, "buttonNext")), details.OnClick_NextMinion);
            Wire(In(detailsPanel, (GameObject)GetField(details, "buttonPrevious")), details.OnClick_PreviousMinion);

            // Consent: its panel's OK; the tutorial's Next hides while it is open.
            var gdpr = Get<GDPRManager>();
            // The OK button is a new child of the consent panel.
            Wire(Child((GameObject)GetField(gdpr, "panel"), "OKButton"), gdpr.OnClick_OK);
            // Find("Next") returns the button created under step 0 in BuildStructure.
            Set(gdpr, "nextButtonInTutorial", Get<TutorialManager>().stepsGO[0].transform.Find("Next").gameObject);

            // The bundle's success rows: the code hides and shows a row through its text's parent.
            var successPanel = (GameObject)GetField(offer, "successPanel");
            // Each success text is moved under a new row child in the success panel. Showing or
            // hiding the text's parent then shows or hides the whole row.
            foreach (string row in new[] { "successGunsPartsText", "successTanksText" })
            {
                ((Text)GetField(offer, row)).transform.SetParent(Child(successPanel, Name(row) + "Row").transform, false);
            }
        }

        /// <summary>A scene button on go whose press calls these listeners in order.</summary>
        static GameObject Wire(GameObject go, params UnityEngine.Events.UnityAction[] listeners)
        {
            // ButtonOf provides the Button the listeners are added to.
            Button button = ButtonOf(go);
            foreach (UnityEngine.Events.UnityAction listener in listeners)
            {
                // Listeners run in the order they were added, which is the order of the arguments.
                button.onClick.AddListener(listener);
            }
            // Returning go lets a call to Wire be used inside other expressions.
            return go;
        }

        /// <summary>Moves go into parent, as the scene nests it.</summary>
        static GameObject In(GameObject parent, GameObject go)
        {
            // Passing false keeps go's local offsets, so it is placed relative to its new parent.
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>
        /// Renames go and returns the same object for chaining. BuildButtons uses it to name the
        /// ticket-boost buy buttons.
        /// </summary>
        static GameObject Named(GameObject go, string name)
        {
            go.name = name;
            return go;
        }
    }

    /// <summary>The fusion effect's animation clip: its end event calls Fusion.RemoveEffect.</summary>
    public class FusionAnimation : MonoBehaviour
    {
        /// <summary>
        /// The timer starts when the fusion object starts.
        /// </summary>
        void Start()
        {
            // Invoke looks up End by name and calls it 0.5 seconds later.
            Invoke(nameof(End), 0.5f);
        }

        void End()
        {
            // Fusion must be on the same object. The FusionPrefab made in BuildPrefabs carries
            // both Fusion and this component.
            GetComponent<Fusion>().RemoveEffect();
        }
    }
}
