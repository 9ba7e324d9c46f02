/*
 * Runs a tile-flipping bonus round. Each accepted click takes the next preset result from
 * WinnigsObjectsList, which SetGetTriplicateObjects fills. That result is either a lose tile,
 * which adds a strike, or a colored win tile, which joins the set for its material. When any color
 * set holds three tiles, input pauses and BreakWinTiles breaks and re-enables those tiles a second
 * later, passing the last win to UpdateScorePanel. The third strike locks input and starts a timed
 * chain, AnimateLose, KillTiles, BigBoom, then EndBonus, with each step scheduled by Invoke with a
 * method name. Initialize multiplies the global Physics.gravity and OnDestroy divides it back, so
 * the two run as a pair.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.AtlantisBonusLevel.Scripts
{
    using System.Collections.Generic;
    using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
    using BRIRENEX.Common.Core;
    using BRIRENEX.Common.Extensions;
    using UnityEngine;

    /// <summary>
    /// atlantis bonus level. manages all the game.
    /// </summary>
    public class AtlantisBonusManager : BonusLevelManager
    {
        /// <summary>
        /// Factor applied to the global gravity's y component. For example, a y of -9.81 becomes
        /// -981 in Initialize and returns to -9.81 in OnDestroy.
        /// </summary>
        private const float Gravity = 100;

        /// <summary>
        /// win text.
        /// </summary>
        public BonusTextEffects WinText;

        /// <summary>
        /// normal tile material.
        /// </summary>
        public Material NormalTile;

        /// <summary>
        /// lose tile material.
        /// </summary>
        public Material LoseTile;

        /// <summary>
        /// orange tile material.
        /// </summary>
        public Material OrangeTile;

        /// <summary>
        /// green tile material.
        /// </summary>
        public Material GreenTile;

        /// <summary>
        /// blue tile material.
        /// </summary>
        public Material BlueTile;

        /// <summary>
        /// yellow tile material.
        /// </summary>
        public Material YellowTile;

        /// <summary>
        /// pink tile material.
        /// </summary>
        public Material PinkTile;

        /// <summary>
        /// orange text color.
        /// </summary>
        public Color OrangeTextColor;

        /// <summary>
        /// green text color.
        /// </summary>
        public Color GreenTextColor;

        /// <summary>
        /// blue text color.
        /// </summary>
        public Color BlueTextColor;

        /// <summary>
        /// yellow text color.
        /// </summary>
        public Color YellowTextColor;

        /// <summary>
        /// pink text color.
        /// </summary>
        public Color PinkTextColor;

        /// <summary>
        /// lose sprite.
        /// </summary>
        public Sprite LoseFaceSprite;

        /// <summary>
        /// lose sprites.
        /// </summary>
        public SpriteRenderer[] LoseFaces;

        /// <summary>
        /// lose explosion
        /// </summary>
        public GameObject LoseExplosion;

        /// <summary>
        /// _tileCommands maps every child tile to its click command, and its keys also serve as the
        /// full tile list in KillTiles. _tileSets groups revealed win tiles by material. _loseTiles
        /// records lose tiles for the explosion.
        /// </summary>
        private Dictionary<TileManager, IDelegateCommand> _tileCommands;
        private Dictionary<Material, List<TileManager>> _tileSets;
        private List<TileManager> _loseTiles;

        /// <summary>
        /// _mCurStepNum indexes WinnigsObjectsList and advances by one on every accepted click,
        /// whether it was a win or a lose.
        /// </summary>
        private int _mGameStepsNum;
        private int _mCurStepNum;
        private int _winValue;
        private int _maxStrikes;
        private int _currentStrikes;

        /// <summary>
        /// Gates CheckLogic. It is false while a win break is pending and for the rest of the round
        /// after the third strike.
        /// </summary>
        private bool _inputEnabled;

        /// <summary>
        /// initializes bonus level.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this._inputEnabled = true;
            // Physics.gravity is global, so this affects every rigidbody in the scene until
            // OnDestroy reverses it.
            Physics.gravity = new Vector3(0, Physics.gravity.y * Gravity, 0);

            this._tileCommands = new Dictionary<TileManager, IDelegateCommand>();
            this._tileSets = new Dictionary<Material, List<TileManager>>();
            this._loseTiles = new List<TileManager>();
            // Each tile gets a command that calls CheckLogic with the tile itself as its
            // parameter, and its BoxCollider is enabled. Every component appears once in the
            // array, so Dictionary.Add never meets a duplicate key.
            TileManager[] tiles = this.gameObject.GetComponentsInChildren<TileManager>();
            foreach (TileManager tile in tiles)
            {
                this._tileCommands.Add(tile, tile.gameObject.CreateCommand<TileManager>(this.CheckLogic));

                this._tileCommands[tile].CommandParameter = tile;
                tile.gameObject.GetComponent<BoxCollider>().enabled = true;
            }

            // The results are prepared after all tiles are registered.
            this.InitGame();
        }

        /// <summary>
        /// start method of bonus.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            this.Publish(new SlotBonusPlaySoundPayload(AtlantisBonusSoundKeys.Background, true, true, true));
        }

        /// <summary>
        /// inits the bonus game.
        /// </summary>
        private void InitGame()
        {
            // Arguments are the strike limit, the win type ids 1 to 5 that the color switch in
            // CheckLogic handles, and -2, the id CheckLogic treats as a lose.
            this._maxStrikes = 3;
            this.SetGetTriplicateObjects(this._maxStrikes, new[] { 1, 2, 3, 4, 5 }, -2);
            // The number of steps equals the number of preset results.
            this._mGameStepsNum = this.WinnigsObjectsList.Count;
            this._mCurStepNum = 0;
        }

        /// <summary>
        /// checks the logic of bonus.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void CheckLogic(TileManager sender)
        {
            // Clicks that arrive while a break or the lose sequence is pending are dropped without
            // advancing the step.
            if (!this._inputEnabled)
            {
                return;
            }

            // The sender is always a key here, because every command was created for a tile in
            // Initialize.
            IDelegateCommand command = this._tileCommands[sender];
            // Once strikes reach the limit, this check rejects every further click.
            if (this._currentStrikes < this._maxStrikes)
            {
                // _winValue is overwritten on every click, including lose clicks. BreakWinTiles
                // later uses the value of the click that completed the set.
                this._winValue = this.WinnigsObjectsList[this._mCurStepNum].Win;
                int id = this.WinnigsObjectsList[this._mCurStepNum].Type;

                // -2 is the lose id passed to SetGetTriplicateObjects in InitGame.
                if (id == -2)
                {
                    // lose
                    sender.UpComingMaterial(this.LoseTile, true);
                    this._loseTiles.Add(sender);

                    // The face is picked by the strike count before it is incremented, so strikes
                    // fill faces 0, 1 and 2. LoseFaces needs at least _maxStrikes entries.
                    this.LoseFaces[this._currentStrikes].sprite = this.LoseFaceSprite;
                    this._currentStrikes++;
                    // A lose tile stays disabled for the rest of the round.
                    command.IsEnabled = false;
                    this.Publish(new SlotBonusPlaySoundPayload(AtlantisBonusSoundKeys.RedBlock, isPersistable: true));

                    // On the third strike, input locks and AnimateLose runs one second later.
                    if (this._currentStrikes >= this._maxStrikes)
                    {
                        this._inputEnabled = false;
                        this.Invoke("AnimateLose", 1f);
                    }
                }
                else
                {
                    // win
                    int random = Random.Range(0, 3);
                    // Random.Range with int bounds excludes the upper bound, so the result is 0, 1
                    // or 2, and each value picks one turn sound.
                    switch (random)
                    {
                        case 0:
                            this.Publish(new SlotBonusPlaySoundPayload(AtlantisBonusSoundKeys.BlockTurn1, isPersistable: true));
                            break;
                        case 1:
                            this.Publish(new SlotBonusPlaySoundPayload(AtlantisBonusSoundKeys.BlockTurn2, isPersistable: true));
                            break;
                        case 2:
                            this.Publish(new SlotBonusPlaySoundPayload(AtlantisBonusSoundKeys.BlockTurn3, isPersistable: true));
                            break;
                    }

                    // Ids map to colors as 1 orange, 2 blue, 3 green, 4 yellow, 5 pink. Any other
                    // id sets no material, label or set, but the tile is still disabled and
                    // rotated.
                    switch (id)
                    {
                        case 1:
                            sender.UpComingMaterial(this.OrangeTile);
                            sender.UpdateWinValue(this._winValue, this.OrangeTextColor);
                            this.AddToTileSets(this.OrangeTile, sender);
                            break;
                        case 2:
                            sender.UpComingMaterial(this.BlueTile);
                            sender.UpdateWinValue(this._winValue, this.BlueTextColor);
                            this.AddToTileSets(this.BlueTile, sender);
                            break;
                        case 3:
                            sender.UpComingMaterial(this.GreenTile);
                            sender.UpdateWinValue(this._winValue, this.GreenTextColor);
                            this.AddToTileSets(this.GreenTile, sender);
                            break;
                        case 4:
                            sender.UpComingMaterial(this.YellowTile);
                            sender.UpdateWinValue(this._winValue, this.YellowTextColor);
                            this.AddToTileSets(this.YellowTile, sender);
                            break;
                        case 5:
                            sender.UpComingMaterial(this.PinkTile);
                            sender.UpdateWinValue(this._winValue, this.PinkTextColor);
                            this.AddToTileSets(this.PinkTile, sender);
                            break;
                    }

                    // The win tile stays unclickable until BreakWinTiles re-enables it.
                    command.IsEnabled = false;
                    // The sets are checked right after the tile is added, so a set that reaches
                    // three is caught on the same click.
                    this.CheckTileSets();
                }

                // UpComingMaterial only stores the material. It reaches the mesh when the rotation
                // leads to UpdateMaterial, which TileMaterialChange forwards to the tile.
                this._mCurStepNum++;
                sender.RotateTile();
            }
        }

        /// <summary>
        /// adds the tile to the set of its material.
        /// </summary>
        private void AddToTileSets(Material mat, TileManager tile)
        {
            // The first tile of a material creates that material's list, and later tiles append to
            // it.
            if (this._tileSets.ContainsKey(mat))
            {
                this._tileSets[mat].Add(tile);
            }
            else
            {
                this._tileSets.Add(mat, new List<TileManager>() { tile });
            }
        }

        /// <summary>
        /// checks the tile sets.
        /// </summary>
        private void CheckTileSets()
        {
            // An Invoke is scheduled for each qualifying set, and input stays off until
            // BreakWinTiles runs a second later.
            foreach (KeyValuePair<Material, List<TileManager>> pair in this._tileSets)
            {
                if (pair.Value.Count >= 3)
                {
                    this._inputEnabled = false;
                    // The one-second delay lets the rotation finish before the tiles break.
                    this.Invoke("BreakWinTiles", 1f);
                }
            }
        }

        /// <summary>
        /// breaks win tiles.
        /// </summary>
        private void BreakWinTiles()
        {
            foreach (KeyValuePair<Material, List<TileManager>> pair in this._tileSets)
            {
                if (pair.Value.Count >= 3)
                {
                    // Spacing grows with the index: the first tile gets 0, the second 10 and the
                    // third 20. These are added to the 470 lift in ResetTile, so the reset tiles
                    // land at different heights.
                    for (int i = 0; i < pair.Value.Count; i++)
                    {
                        IDelegateCommand command = this._tileCommands[pair.Value[i]];
                        pair.Value[i].BreakTile(i * 10);
                        // Re-enabling the command lets the reset tile be picked again.
                        command.IsEnabled = true;
                    }

                    // Only the value of the completing click is passed, not a sum. For example, if
                    // that click showed 50, UpdateScorePanel receives 50.
                    this.UpdateScorePanel(this._winValue);
                    this.WinText.UpdateWinText(this._winValue.ToString());
                    this.WinText.ShowWinText(true);
                    // Clearing a list changes the list, not the dictionary being enumerated, so
                    // the foreach continues normally.
                    pair.Value.Clear();
                    this.Publish(new SlotBonusPlaySoundPayload(AtlantisBonusSoundKeys.BonusWin, isPersistable: true));
                    this.Publish(new SlotBonusPlaySoundPayload(AtlantisBonusSoundKeys.BonusSmoke, isPersistable: true));
                    // Input comes back only after a qualifying set has been broken.
                    this._inputEnabled = true;
                }
            }
        }

        /// <summary>
        /// animates when player loses.
        /// </summary>
        private void AnimateLose()
        {
            this.Publish(new SlotBonusPlaySoundPayload(AtlantisBonusSoundKeys.LoseExplosion, isPersistable: true));

            // Each recorded lose tile is broken permanently with a 10000 spacing, so KillTile
            // disables it after the 2.1-second dark break.
            foreach (TileManager loseTile in this._loseTiles)
            {
                if (loseTile.IsLoseTile)
                {
                    loseTile.BreakTile(10000, true);
                }
            }

            // The 2.1-second delay matches the dark break duration in TileManager.BreakTile.
            this.Invoke("KillTiles", 2.1f);
        }

        /// <summary>
        /// kills remaining tiles.
        /// </summary>
        private void KillTiles()
        {
            // Every other tile, clicked or not, breaks permanently with the 0.8-second normal
            // break.
            foreach (TileManager tile in this._tileCommands.Keys)
            {
                if (!tile.IsLoseTile)
                {
                    tile.BreakTile(10000, true);
                }
            }

            // The 0.8-second delay matches the normal break duration.
            this.Invoke("BigBoom", .8f);
        }

        /// <summary>
        /// makes a big boom.
        /// </summary>
        private void BigBoom()
        {
            // The end label is shown and its animation played at the same time as the explosion.
            // EndBonus is invoked by name one second later.
            this.BonusEndTextLabel.enabled = false;
            this.Publish(new SlotBonusPlaySoundPayload(AtlantisBonusSoundKeys.LoseSmoke, isPersistable: true));
            this.LoseExplosion.SetActive(true);
            this.BonusEndTextLabel.enabled = true;
            this.BonusEndTextAnimation.Play();
            this.Invoke("EndBonus", 1f);
        }

        /// <summary>
        /// called when component destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Dividing by the same factor undoes the multiplication made in Initialize.
            Physics.gravity = new Vector3(0, Physics.gravity.y / Gravity, 0);
        }
    }
}
