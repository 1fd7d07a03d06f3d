/*
 * Rating prompt whose buttons are wired through SetOkAction; both buttons close the window.
 */
using UnityEngine;

public class RateUsWindow : PopWindow {
    public AdvancedButton OkBtn;
    public AdvancedButton CancelBtn;

    /// <summary>
    /// OK runs the caller's action first and then closes; Cancel only closes.
    /// </summary>
    public void SetOkAction(System.Action action)
    {
        OkBtn.AddOnClickAction(() =>
                                {
                                    action();
                                    Close();
                                });
        CancelBtn.AddOnClickAction(ActionInfo.GetOne(null, 0, C.BTN_CANCEL), ActionInfo.GetOne(() => Close(), 0, string.Empty), BAT.ShakeScale);
    }

	public override void Start(){
		base.Start();
	}
}
