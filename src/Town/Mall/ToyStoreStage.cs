using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
	public class ToyStoreStage : SaveableObjectStatic 
	{
		[SerializeField]
		private ToyStoreSpeaker speaker;

		[SerializeField]
		private ToyStoreStageBGSwitchHelper bgSwitcher;

		[SerializeField]
		private ToyStoreDoor curtain;

		[SerializeField]
		private ActionArea standArea;

		#region SaveableObjectStatic implementation
		public override void Initialize()
		{
			base.Initialize();

			// Outside play mode only the base setup runs, so no touch or curtain handlers are
			// hooked up.
			if (!Application.isPlaying)
				return;
			
			curtain.Initialize(OnCurtainToggle);
			curtain.OnDoorClosed += OnCurtainClosed;

			speaker.Initialize();
		}

		public override void ApplySaveData(SaveData data)
		{
			base.ApplySaveData(data);

			var saveData = data as ToyStoreStageSaveData;

			// Restores the curtain with false, which is passed to Open and Close on every load.
			if (saveData.CurtainOpen)
			{
				curtain.Open(false);
			}
			else
			{
				curtain.Close(false);
			}

			// Music is only started here, never stopped, so a speaker that is already on stays on
			// when the saved state says off, unless the curtain restored closed stopped it.
			if (saveData.SpeakerOn)
			{
				speaker.PlayMusic();
			}

			// The saved index goes straight to the switcher, which accepts any value; an
			// out-of-range one leaves every background hidden.
			bgSwitcher.ChangeBackgroundTo(saveData.BackgroundIndex);
		}

		public override SaveData GetSaveData()
		{
			var saveData = new ToyStoreStageSaveData(base.GetSaveData());
			saveData.CurtainOpen = curtain.IsOpen;
			saveData.SpeakerOn = speaker.On;
			saveData.BackgroundIndex = bgSwitcher.CurrentIndex;

			return saveData;
		}
		#endregion

		private void OnCurtainClosed()
		{
			// Curtain closed -> new performance begin
			bgSwitcher.ChangeBackground();

			// Switching stage background
			LocalSceneManager.Instance.SoundPlayer.Play("ToyStore_StageChange", transform);
		}

		private void OnCurtainToggle(bool open)
		{
			// If curtain is opened, disable the stand area.
			standArea.ToggleArea(open ? ObjectState.InActive : ObjectState.Active, true);

			// Only allow speaker touching & sound playing while curtain is opened.
			speaker.ToggleTouch(open);
			if (!open && speaker.On)
				speaker.StopMusic();
		}
	}
}
