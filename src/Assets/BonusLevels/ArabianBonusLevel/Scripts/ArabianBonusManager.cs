/*
 * Runs a vase-picking bonus round with five vases and a locked door per room. Each click on a
 * clickable vase reads the next entry of WinningsCheckpointsList. A value above -1 is shown as a
 * win and passed to UpdateScorePanel. A -1 reveals a key and uncovers the other vases, then
 * AnimateOut zooms the main camera onto the door and fades out before ResetRoom builds a new room.
 * A click after the list is used up loses, reveals the remaining vases with one key among them,
 * and shows the end message. The main camera's size and position are saved in Initialize and
 * restored in OnDestroy, since AnimateOut moves the camera.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.ArabianBonusLevel.Scripts
{
    using global::BRIRENEX.Common.Core;
    using global::BRIRENEX.Common.Extensions;
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
    using cyreno.SlotsClub.Common.U3D;
    using cyreno.SlotsClub.Common.U3D.Networking.Commands;
    using cyreno.SlotsClub.Common.U3D.Helpers;
    using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
    using cyreno.SlotsClub.Common.U3D.Data.Interfaces;

    public class ArabianBonusManager : BonusLevelManager
    {
        /// <summary>
        /// Vase count per room; VaseTransforms needs at least this many entries.
        /// </summary>
        private const int AmountOfVases = 5;
        public GameObject Fader;
        public GameObject[] VasePrefabs;
        public GameObject[] DoorPrefabs;
        public Transform DoorTransfrom;
        public Transform[] VaseTransforms;
        private int _mGameStepsNum = 0;
        private int _mCurStepNum = 0;
        /// <summary>
        /// Vase objects and their VazeManager components, index-aligned with VaseTransforms and
        /// replaced on every ResetRoom.
        /// </summary>
        private VazeManager[] _vaseManagers;
        private GameObject[] _vases;
        private GameObject _door;
        private Animation _doorAnimation;
        private Camera _cam;
        /// <summary>
        /// Camera size and position taken in Initialize and put back in OnDestroy.
        /// </summary>
        private float _camOrthographicSize;
        private Vector3 _camPosition;

        public override void Initialize()
        {
            base.Initialize();
            this._vases = new GameObject[AmountOfVases];
            this._vaseManagers = new VazeManager[AmountOfVases];
            this._cam = Camera.main;
            this._camOrthographicSize = this._cam.orthographicSize;
            this._camPosition = this._cam.gameObject.transform.position;
			this.InitGame ();
        }
        protected override void Start()
        {
            base.Start();
            this.Publish(new SlotBonusPlaySoundPayload("background", true, true, true, 0));
        }
        private void InitGame()
		{
            // Includes -1 key entries, so each room's key click uses a step too.
            this._mGameStepsNum = this.WinningsCheckpointsList.Count;
            this._mCurStepNum = 0;
            this.ResetRoom();
        }
        private void AnimateOut()
        {
			this._doorAnimation.Play ();
			this.Publish (new SlotBonusPlaySoundPayload ("bonus_key_unlock", false, true));
            // The target keeps the camera's own z, so only x and y move to the door.
            Vector3 camPos = new Vector3(this._door.transform.position.x, this._door.transform.position.y, this._cam.transform.position.z);
			UnityAnimationHelper.CreateAnimHelper().BeginAnimationPipeline(this._cam.gameObject, WrapMode.Once)
		                     .AddOrthographicSizeAnimation(100, 1)
		                     .AddPositionAnimation(camPos, 1)
		                     .EndAnimationPipeline().PlayAnim();
			UnityAnimationHelper.CreateAnimHelper().BeginAnimationPipeline(this.Fader, WrapMode.Once)
                         .AddColorAnimation(new Color(0, 0, 0, 1), 1)
                         .EndAnimationPipeline().PlayAnim();
            // 1.3 s lets the zoom and the fade, both given length 1, finish before the room is
            // rebuilt behind the black fader.
            this.Invoke("ResetRoom", 1.3f);
        }
        private void ResetRoom()
        {
            // Samples the camera's Animation clip at time 0, if the camera has that component.
            var cameraAnim = this._cam.gameObject.GetComponent<Animation>();
            if (cameraAnim != null) 
            {
                this._cam.gameObject.SampleAnimation(cameraAnim.clip, 0);
            }
			UnityAnimationHelper.CreateAnimHelper().BeginAnimationPipeline(this.Fader, WrapMode.Once)
                 .AddColorAnimation(new Color(0, 0, 0, 0), 0.5f)
                 .EndAnimationPipeline().PlayAnim();
            this.Publish(new SlotBonusPlaySoundPayload("bonus_woosh", false, true));
            if (_vases != null)
                for (int i = 0; i < AmountOfVases; i++)
                {
                    // Removes the previous room's vases before new ones take their slots.
                    Destroy(this._vases[i]);
                }
			for (int i = 0; i < AmountOfVases; ++i) 
            {
                int random = UnityEngine.Random.Range(0, this.VasePrefabs.Length);
                // Each vase is instantiated at the origin, then parented and given zero local
                // position so it sits exactly on its slot transform. Assigning the parent keeps
                // the world position, which is why localPosition is reset afterwards.
                this._vases[i] = (GameObject)Instantiate(this.VasePrefabs[random], Vector3.zero, this.VaseTransforms[i].rotation);
				this._vases[i].transform.parent = this.VaseTransforms[i];
				this._vases[i].transform.localPosition = Vector3.zero;
                this._vaseManagers[i] = this._vases[i].GetComponent<VazeManager>();
                // The vase's command calls CheckLogic with its VazeManager as the parameter.
                IDelegateCommand c = this._vases[i].CreateCommand<VazeManager>(this.CheckLogic);
				c.CommandParameter = this._vaseManagers [i];
            }
            // The old door is replaced by a random prefab at DoorTransfrom; each prefab needs a
            // child named Door with an Animation, which AnimateOut plays.
            if (this._door) Destroy(this._door);
            int indexRandom = UnityEngine.Random.Range(0, this.DoorPrefabs.Length);
            this._door = (GameObject)Instantiate(this.DoorPrefabs[indexRandom], this.DoorTransfrom.position, this.DoorTransfrom.rotation);
            this._door.transform.parent = this.gameObject.transform;
            this._doorAnimation = this._door.transform.Find("Door").gameObject.GetComponent<Animation>();
        }
        /// <summary>
        /// Reveals every vase still in state Normal and makes all vases unclickable. When showKey is
        /// true, the first unopened vase shows the key and the rest show a random win or loss.
        /// </summary>
        private void ShowRemaining(bool showKey)
        {
            // Vases not in Normal state, such as the one just clicked, keep their state and are
            // only made unclickable.
            foreach (var v in this._vaseManagers)
            {
                switch (v.State) 
                {
                    case VazeManager.VazeState.Normal:
                        if (showKey)
						{
							v.State = VazeManager.VazeState.ShowKey;
							v.StateUpdate ();
							showKey = false;
						} 
                        else 
                        {
                        var rand = UnityEngine.Random.Range(0, 2);
                        switch (rand)
                        {
                            case 0:
                                v.State = VazeManager.VazeState.ShowWin;
                                // Seeded with -1 so the loop runs at least once and keeps drawing
                                // until GetRandomRemaining returns something other than -1, the
                                // value CheckLogic treats as a key.
                                v.WinValue = -1;
                                while(v.WinValue == -1)
                                {
                                    v.WinValue = this.GetRandomRemaining();
                                }
                                v.StateUpdate();
                                break;
                            case 1:
                                v.State = VazeManager.VazeState.ShowLose;
                                v.StateUpdate();
                                break;
                        }
                        }
                    break;
                }
                v.Clickable = false;
            }
        }

        private void CheckLogic(VazeManager sender)
        {
            // Clickable guards against repeat clicks: it is cleared at the end of this method, and
            // ShowRemaining clears it for all vases.
            if (sender.Clickable)
            {
                if (this._mCurStepNum < this._mGameStepsNum)
                {
                    // Example: with entries 40, -1, 25, the first click wins 40, the second shows
                    // the key and leads to a new room, the third wins 25, and a fourth click
                    // loses.
                    if (this.WinningsCheckpointsList[this._mCurStepNum] > -1)
                    {
                        sender.WinValue = this.WinningsCheckpointsList[this._mCurStepNum];
                        this.UpdateScorePanel(sender.WinValue);
                        sender.State = VazeManager.VazeState.Win;
                        sender.StateUpdate();
                        var random = UnityEngine.Random.Range(0, 3);
                        switch (random)
                        {
                            case 0:
                                this.Publish(new SlotBonusPlaySoundPayload("bonus_win1", false, true));
                                break;
                            case 1:
                                this.Publish(new SlotBonusPlaySoundPayload("bonus_win2", false, true));
                                break;
                            case 2:
                                this.Publish(new SlotBonusPlaySoundPayload("bonus_win3", false, true));
                                break;
                        }
                        this._mCurStepNum++;
                    }
                    else
                    {
                        // Key path: the other vases are revealed without a key, and the step
                        // counter advances just as it does for a win.
                        sender.State = VazeManager.VazeState.Key;
                        sender.StateUpdate();
            			this.Publish(new SlotBonusPlaySoundPayload("bonus_win_key", false, true));

                        this.ShowRemaining(false);
                        this.Invoke("AnimateOut", 2.5f);
                        this._mCurStepNum++;
                    }
                }
                else
                {
                    // Out of steps: the counter does not advance, and ShowRemaining(true) puts the
                    // key in the first vase still unopened.
                    sender.State = VazeManager.VazeState.Lose;
                    sender.StateUpdate();
                    this.Publish(new SlotBonusPlaySoundPayload("bonus_lose", false, true));
            		this.ShowRemaining(true);
            		this.Invoke("ShowEndMsg", BonusEndMsgTime);
                }
                sender.Clickable = false;
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the camera's Animation component and restores the saved size and position,
            // so the main camera leaves this level as Initialize found it.
            if (this._cam != null)
            {
                var cameraAnim = this._cam.GetComponent<Animation>();
                Destroy(cameraAnim);
                this._cam.gameObject.transform.position = this._camPosition;
				this._cam.orthographicSize = this._camOrthographicSize;
            }
        }
    }
    /// <summary>
    /// Holds the same keys the manager passes as string literals; editing a constant here does not
    /// change those calls.
    /// </summary>
    public class ArabianBonusSoundKeys
    {
        public const string Background = "background";
        public const string KeyUnlock = "bonus_key_unlock";
        public const string BonusLose = "bonus_lose";
        public const string WinKey = "bonus_win_key";
        public const string BonusWin1 = "bonus_win1";
        public const string BonusWin2 = "bonus_win2";
        public const string BonusWin3 = "bonus_win3";
        public const string Woosh = "bonus_woosh";
    }
}
