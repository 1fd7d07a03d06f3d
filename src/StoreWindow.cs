/*
 * Base store popup; Start makes closeBtn close the window.
 */
using UnityEngine;
using DG.Tweening;

public class StoreWindow : PopWindow
{
    public AdvancedButton closeBtn;

    public virtual void Start()
    {
        base.Start();
        closeBtn.AddOnClickAction(() => Close());
    }
}
