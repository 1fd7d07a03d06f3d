/*
 * A two-button confirm popup: SetAction stores the callbacks, and Start wires each button to run
 * its callback and then close the window.
 */
using System;
using UnityEngine;
using TMPro;

public class OkCancelWindow : PopWindow
{
		public AdvancedButton OkBtn;
		public AdvancedButton CancelBtn;
		public TMP_Text msgText;
		public TMP_Text okText;
		public TMP_Text cancelText;
		/// <summary>
		/// Read at click time, so SetAction works whether it is called before or after Start wires
		/// the buttons.
		/// </summary>
		Action m_OkAction, m_CancelAction;

		public override void Start()
		{
				base.Start();
				// An unassigned button is skipped, so a window may omit either one.
				if (OkBtn)
				{
						OkBtn.AddOnClickAction(
							ActionInfo.GetDefault(),
							ActionInfo.GetOne(() =>
							{
									if (m_OkAction != null)
									{
											m_OkAction();
									}
									Close();
							}, 0, string.Empty, AudioManager.SoundType.SFX),
							BAT.ShakeScale
							);

				}
				if (CancelBtn)
				{
						CancelBtn.AddOnClickAction(
							  ActionInfo.GetDefault(),
							  ActionInfo.GetOne(() =>
							  {
									  if (m_CancelAction != null)
									  {
											  m_CancelAction();
									  }
									  Close();
							  }, 0, string.Empty, AudioManager.SoundType.SFX)
							  , BAT.ShakeScale);
				}
		}

		public void SetAction(Action okAction, Action cancelAction)
		{
				m_CancelAction = cancelAction;
				m_OkAction = okAction;
		}
		public void SetText(string msg)
		{
				msgText.text = msg;
		}
		/// <summary>
		/// The one-string overload only sets the message; this one also relabels both buttons.
		/// </summary>
		public void SetText(string msg, string okStr, string cancelStr)
		{
				msgText.text = msg;
				okText.text = okStr;
				cancelText.text = cancelStr;
		}
}
