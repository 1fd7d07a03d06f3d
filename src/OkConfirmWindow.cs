/*
 * A one-button popup: SetOkAction binds the button to run the given action, which may be null, and
 * then close.
 */
using System;
using TMPro;

public class OkConfirmWindow : PopWindow
{
		public AdvancedButton OkBtn;
		public TMP_Text msgText;
		public TMP_Text okText;

		public void SetOkAction(Action action)
		{
				// The action is captured when SetOkAction runs, so it must be called before the
				// button is clicked.
				OkBtn.AddOnClickAction(
								ActionInfo.GetDefault(),
							ActionInfo.GetOne(() =>
						   {
								   if (action != null)
								   {
										   action();
								   }
								   Close();
						   }, 0, string.Empty, AudioManager.SoundType.SFX),
						   BAT.ShakeScale);
		}

		public override void Start()
		{
				base.Start();
		}

		public void SetText(string msg, string okStr, string cancelStr)
		{
				msgText.text = msg;
				okText.text = okStr;
		}
}
