/*
 * Keeps static lookup tables for texture atlases. On Awake it reads several text resources of UV
 * rectangles into a per-container table, and GetUV turns an entry into a four-corner UV array. It
 * also maps containers and button styles to sprite-sheet resource paths, loads sprite sheets into
 * name-keyed dictionaries with optional caching per path, and reads original frame sizes from
 * sprite-sheet XML. Slot icons are found through the helper singleton, with a fallback to a
 * default icon. All tables are static, so UV lookups return empty arrays until Awake or
 * AddTextureElementUV has filled the container.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Managers
{
    public class AtlasManager : ManagerBase
    {
        #region Private fields

        /// <summary>
        /// Guards only the lazy creation of the atlas table in Atlases; the other static tables are
        /// read and written without it.
        /// </summary>
        private static object _locker = new object();

        /// <summary>
        /// Name of the fallback slot icon; GetSlotIconByName stops falling back once this name
        /// itself is not found.
        /// </summary>
        private const string DefaultSlotIconName = "default";

        /// <summary>
        /// Resource folder prefix joined directly to each file name below, so it keeps its trailing
        /// slash.
        /// </summary>
        private const string DataFolder = "DataFiles/";
        private const string TopBarFile = "TopBarUVs";
        private const string SlotsPanelFile = "SlotsPanelUVs";
        private const string AlmostWinAnimFile = "AlmostWinAnimUVs";
        private const string CloseDialogFile = "CloseDialogUVs";
        private const string DialogButtonFile = "DialogButtonUVs";
        private const string LobbyFile = "RseRoomIconsUVs";
        private const string OptionsMenuFile = "MusicEffectsUVs";
        private const string MemberBonusDialogFile = "MemberDialogUVs";
        private const string MemberBonusBarFile = "MemeberBonusSafeUVs";

        /// <summary>
        /// Sprite arrays per resource path, filled only by LoadSpritesheetAtPath when caching is
        /// requested; nothing here removes entries.
        /// </summary>
        private static Dictionary<string, Sprite[]> _allSprites = new Dictionary<string, Sprite[]>();

        /// <summary>
        /// Per texture path, a table from sprite name to original width and height, filled lazily
        /// by GetOriginalFrameSizes.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Vector2>> _originalSizes = new Dictionary<string, Dictionary<string, Vector2>>();

        /// <summary>
        /// Per container, a table from element name to UV rectangle; created on first access
        /// through Atlases.
        /// </summary>
        private static IDictionary<SceneTextureContainers, Dictionary<string, Rect>> _atlases;

        /// <summary>
        /// Several containers share the GeneralSprites sheet; a container missing here falls back
        /// to it in GetSpritesheetTexturePath, but the dictionary indexer in LoadSpritesheet throws
        /// KeyNotFoundException for it.
        /// </summary>
        private static readonly IDictionary<SceneTextureContainers, string> ContainerToSpritePathMap = new Dictionary<SceneTextureContainers, string>
        {
            {SceneTextureContainers.SlotsPanel, "Textures/MachineAtlas"},
            {SceneTextureContainers.MemberBonusDialog, "NinePatch/Textures/Magneta_panels_atlas"},
            {SceneTextureContainers.GeneralGraphics, "Textures/GeneralGraphics"},
            {SceneTextureContainers.GeneralSprites, "Textures/GeneralSprites"},
            {SceneTextureContainers.TopBar, "Textures/GeneralSprites"},
            {SceneTextureContainers.MemberBonusBar, "Textures/GeneralSprites"},
            {SceneTextureContainers.CloseDialog, "Textures/GeneralSprites"},
            {SceneTextureContainers.OptionsMenu, "Textures/GeneralSprites"},
            {SceneTextureContainers.GenericAssets, "Textures/GenericAssets"},
            {SceneTextureContainers.GenericAssets2, "Textures/Generic_2"}
        };

        /// <summary>
        /// Button styles to their nine-patch sprite-sheet path; LoadSpritesheet(ButtonStyles, bool)
        /// indexes this map directly, so an unmapped style throws.
        /// </summary>
        public static readonly IDictionary<ButtonStyles, string> ContainerToButtonSpritePathMap = new Dictionary<ButtonStyles, string>
        {
            {ButtonStyles.Yellow, "NinePatch/Textures/Buttons"},
            {ButtonStyles.Orange, "NinePatch/Textures/Buttons"},
            {ButtonStyles.Blue, "NinePatch/Textures/Buttons"},
            {ButtonStyles.LeftTabs, "NinePatch/Textures/Buttons"},
            {ButtonStyles.RightTabs, "NinePatch/Textures/Buttons"},
            {ButtonStyles.LeftTabsRed, "NinePatch/Textures/Buttons"},
            {ButtonStyles.RightTabsRed, "NinePatch/Textures/Buttons"},
            {ButtonStyles.Panel, "NinePatch/Textures/Magneta_panels_atlas"},
            {ButtonStyles.AddButton, "NinePatch/Textures/Magneta_panels_atlas"}
        };

        #endregion

        #region Utils

        protected override void Awake()
        {
            // The base Awake runs first, then each UV data file is loaded into its container; a
            // missing file leaves that container absent.
            base.Awake();

            this.GetAtlasDataFromFile(TopBarFile, SceneTextureContainers.TopBar);
            this.GetAtlasDataFromFile(SlotsPanelFile, SceneTextureContainers.SlotsPanel);
            this.GetAtlasDataFromFile(AlmostWinAnimFile, SceneTextureContainers.AlmostWinAnim);
            this.GetAtlasDataFromFile(CloseDialogFile, SceneTextureContainers.CloseDialog);
            this.GetAtlasDataFromFile(DialogButtonFile, SceneTextureContainers.DialogButton);
            this.GetAtlasDataFromFile(LobbyFile, SceneTextureContainers.Lobby);
            this.GetAtlasDataFromFile(OptionsMenuFile, SceneTextureContainers.OptionsMenu);
            this.GetAtlasDataFromFile(MemberBonusDialogFile, SceneTextureContainers.MemberBonusDialog);
            this.GetAtlasDataFromFile(MemberBonusBarFile, SceneTextureContainers.MemberBonusBar);
        }

        /// <summary>
        /// Gets dictionary created from spritesheet's XML with the original frame sizes.
        /// </summary>
        public static Dictionary<string, Vector2> GetOriginalFrameSizes(string texturePath)
        {
            // The XML is read only once per path; later calls return the same dictionary object,
            // so changes made by one caller are seen by all.
            if (!_originalSizes.ContainsKey(texturePath))
            {
                _originalSizes[texturePath] = ReadOriginalSizes(texturePath);
            }

            return _originalSizes[texturePath];
        }

        public static IDictionary<SceneTextureContainers, Dictionary<string, Rect>> Atlases
        {
            get
            {
                // Double-checked creation: the outer test skips the lock once the table exists,
                // and the inner test stops two threads that both saw null from each creating a
                // table.
                if (_atlases == null)
                {
                    lock (_locker)
                    {
                        if (_atlases == null)
                        {
                            _atlases = new Dictionary<SceneTextureContainers, Dictionary<string, Rect>>();
                        }
                    }
                }

                return _atlases;
            }
        }

        /// <summary>
        /// Builds the corners as (x,y), (x,y+h), (x+w,y+h), (x+w,y); for example, a rect with x
        /// 0.5, y 0.25, width 0.1 and height 0.2 gives (0.5,0.25), (0.5,0.45), (0.6,0.45),
        /// (0.6,0.25).
        /// </summary>
        public static Vector2[] GetUV(SceneTextureContainers container, ButtonState? state, string elementName)
        {
            // An unknown container or element yields an empty array rather than null, so callers
            // must check the length.
            if (!Atlases.ContainsKey(container))
                return new Vector2[0];

            var currentAtlas = Atlases[container];
            var uvElementName = elementName;

            var result = new Vector2[4];

            // With a button state, the lookup key becomes the element name plus the lower-cased
            // state name, as built by CreateUVName.
            if (state != null)
                uvElementName = CreateUVName(elementName, (ButtonState)state);

            if (!currentAtlas.ContainsKey(uvElementName))
                return new Vector2[0];

            var uvRect = currentAtlas[uvElementName];

            result[0] = new Vector2(uvRect.x, uvRect.y);
            result[1] = new Vector2(uvRect.x, uvRect.y + uvRect.height);
            result[2] = new Vector2(uvRect.x + uvRect.width, uvRect.y + uvRect.height);
            result[3] = new Vector2(uvRect.x + uvRect.width, uvRect.y);

            return result;
        }

        public static string CreateUVName(string elementName, ButtonState state)
        {
            // For example, element "play" with a state named Hover would give "play_hover";
            // ToLowerInvariant keeps the key the same under any device culture.
            string result = string.Format("{0}_{1}", elementName, state.ToString().ToLowerInvariant());

            return result;
        }

        /// <summary>
        /// Creates the container's inner table on first use and overwrites any element already
        /// stored under the same name.
        /// </summary>
        public void AddTextureElementUV(SceneTextureContainers container, string elementName, Rect rect)
        {
            Dictionary<string, Rect> currentAtlas;

            if (Atlases.ContainsKey(container))
            {
                currentAtlas = Atlases[container];
            }
            else
            {
                currentAtlas = new Dictionary<string, Rect>();
                Atlases[container] = currentAtlas;
            }

            currentAtlas[elementName] = rect;
        }

        private void GetAtlasDataFromFile(string fileName, SceneTextureContainers stc)
        {
            // Get container data
            var container = Resources.Load(string.Format("{0}{1}", DataFolder, fileName)) as TextAsset;

            // A missing resource is skipped without logging, leaving the container without
            // entries.
            if (container == null)
            {
                return;
            }

            var containerData = container.text;

            // Records are separated by '|' and each holds name,x,y,width,height; for example,
            // "spin,0.1,0.2,0.3,0.4|" adds element spin with Rect(0.1, 0.2, 0.3, 0.4).
            var uvRects = containerData.Split('|');

            foreach (string uvRect in uvRects)
            {
                // Empty records, such as the one after a trailing '|', are skipped; a record with
                // fewer than five fields, or a number that does not parse, throws and ends the
                // load.
                if (uvRect != string.Empty)
                {
                    // Parsing uses invariant culture, so '.' is the decimal separator whatever the
                    // device locale.
                    var buttonUV = uvRect.Split(',');
                    this.AddTextureElementUV(
                        stc,
                        buttonUV[0],
                        new Rect(
                            (float)Convert.ToDouble(buttonUV[1], CultureInfo.InvariantCulture),
                            (float)Convert.ToDouble(buttonUV[2], CultureInfo.InvariantCulture),
                            (float)Convert.ToDouble(buttonUV[3], CultureInfo.InvariantCulture),
                            (float)Convert.ToDouble(buttonUV[4], CultureInfo.InvariantCulture)));
                }
            }
        }

        /// <summary>
        /// Gets path of Spritesheet's texture for given container enum object. 
        /// </summary>
        /// <returns>The texture path.</returns>
        public static string GetSpritesheetTexturePath(SceneTextureContainers container)
        {
            // Containers without a mapping fall back to the GeneralSprites sheet instead of
            // failing.
            return !ContainerToSpritePathMap.ContainsKey(container) ? "Textures/GeneralSprites" : ContainerToSpritePathMap[container];
        }

        /// <summary>
        /// Gets the file name for container.
        /// </summary>
        /// <returns>The file name from container.</returns>
        /// <param name="container">Container.</param>
        private static string GetFileNameFromContainer(SceneTextureContainers container)
        {
            // Maps each container back to the UV file constant that Awake loads for it; unmapped
            // containers give an empty string.
            switch (container)
            {
                case SceneTextureContainers.TopBar:
                    return TopBarFile;
                case SceneTextureContainers.SlotsPanel:
                    return SlotsPanelFile;
                case SceneTextureContainers.AlmostWinAnim:
                    return AlmostWinAnimFile;
                case SceneTextureContainers.CloseDialog:
                    return CloseDialogFile;
                case SceneTextureContainers.DialogButton:
                    return DialogButtonFile;
                case SceneTextureContainers.Lobby:
                    return LobbyFile;
                case SceneTextureContainers.OptionsMenu:
                    return OptionsMenuFile;
                case SceneTextureContainers.MemberBonusDialog:
                    return MemberBonusDialogFile;
                case SceneTextureContainers.MemberBonusBar:
                    return MemberBonusBarFile;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Loads the spritesheet.
        /// </summary>
        /// <returns>The spritesheet.</returns>
        /// <param name="texturePath">Texture path.</param>
        public static Dictionary<string, Sprite> LoadSpritesheet(string texturePath)
        {
            // Loads every sprite at the path without caching and keys them by sprite name; two
            // sprites with the same name make ToDictionary throw.
            var sprites = (Sprite[])Resources.LoadAll<Sprite>(texturePath);
            var dict = sprites.ToDictionary(spr => spr.name, spr => spr);
            // The sprites just loaded stay referenced through the returned dictionary, so only
            // other unreferenced assets are released.
            Resources.UnloadUnusedAssets();
            return dict;
        }

        /// <summary>
        /// Loads the spritesheet.
        /// </summary>
        /// <returns>The spritesheet.</returns>
        /// <param name="container">Container.</param>
        /// <param name="cache">If set to <c>true</c> cache.</param>
        public static Dictionary<string, Sprite> LoadSpritesheet(SceneTextureContainers container, bool cache)
        {
            return LoadSpritesheetAtPath(ContainerToSpritePathMap[container], cache);
        }

        public static Dictionary<string, Sprite> LoadSpritesheet(ButtonStyles style, bool cache)
        {
            return LoadSpritesheetAtPath(ContainerToButtonSpritePathMap[style], cache);
        }

        /// <summary>
        /// With caching on, the sprite array for a path is loaded once and kept in _allSprites, and
        /// each call builds a fresh name-keyed dictionary from it; with caching off, it loads every
        /// time and stores nothing.
        /// </summary>
        private static Dictionary<string, Sprite> LoadSpritesheetAtPath(string path, bool cache)
        {
            Sprite[] sprites;
            Dictionary<string, Sprite> temp;
            if (cache)
            {
                // Recreates the cache table if it has been set to null.
                InitAllSprites();

                if (!_allSprites.ContainsKey(path))
                {
                    sprites = Resources.LoadAll<Sprite>(path);
                    _allSprites.Add(path, sprites);
                    temp = sprites.ToDictionary(spr => spr.name, spr => spr);
                    Resources.UnloadUnusedAssets();
                }
                else
                {
                    sprites = _allSprites[path];
                    temp = sprites.ToDictionary(spr => spr.name, spr => spr);
                }
            }
            else
            {
                sprites = Resources.LoadAll<Sprite>(path);
                temp = sprites.ToDictionary(spr => spr.name, spr => spr);
                Resources.UnloadUnusedAssets();
            }

            return temp;
        }

        /// <summary>
        /// Reads the original sizes from spritesheets XML to make original size UV rect.
        /// </summary>
        public static Dictionary<string, Vector2> ReadOriginalSizes(string texturePath)
        {
            // The path must name a TextAsset that holds sprite-sheet XML. Each sprite element
            // gives its name in n and its size in oW/oH, or in w/h when oW is absent.
            var xmlTextAsset = Resources.Load<TextAsset>(texturePath);
            var root = XDocument.Parse(xmlTextAsset.text).Root;
            var output = new Dictionary<string, Vector2>();

            foreach (var sprite in root.Descendants("sprite"))
            {
                var isTimTypo = sprite.Attribute("oW") != null;
                var w = isTimTypo ? "oW" : "w";
                var h = isTimTypo ? "oH" : "h";
                // Sizes must parse as integers; a later sprite with the same name replaces the
                // earlier one.
                var ww = int.Parse(sprite.Attribute(w).Value);
                var hh = int.Parse(sprite.Attribute(h).Value);
                var texSize = new Vector2(ww, hh);
                var name = sprite.Attribute("n").Value;

                output[name] = texSize;
            }

            return output;
        }

        /// <summary>
        /// Gets the slot icon by name.
        /// </summary>
        /// <returns>The slot icon by name.</returns>
        /// <param name="slotName">Slot name.</param>
        public static Sprite GetSlotIconByName(string slotName)
        {
            // On a miss for any name other than the default, the method calls itself once with the
            // default name, and a missing default ends in null, so the recursion is at most two
            // levels deep.
            var foundSprite = AtlasManagerHelper.Instance.GetSpriteByName(slotName);

            if (foundSprite != null)
            {
                return foundSprite;
            }

            // If default icon has not been found.
            if (slotName == DefaultSlotIconName)
            {
                return null;
            }

            // If exact icon for slot name has been not found, let's try to get default slot icon.
            return GetDefaultSlotIcon();
        }

        /// <summary>
        /// Gets the default slot icon.
        /// </summary>
        /// <returns>The default slot icon.</returns>
        private static Sprite GetDefaultSlotIcon()
        {
            return GetSlotIconByName(DefaultSlotIconName);
        }

        private static void InitAllSprites()
        {
            if (_allSprites == null)
            {
                _allSprites = new Dictionary<string, Sprite[]>();
            }
        }

        #endregion
    }
}
