/*
 * Base for the main menu's sub-pages. MainPageController must call Init first, because every
 * navigation helper forwards a PageStatus to it. The subclasses shown assign page in Show before
 * calling ActivePage. They also override the helper for their own page with an empty body, so
 * moving to the current page does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class SubMenuController : MonoBehaviour {

    /// <summary>
    /// Null until Init; SetBackground and every MoveTo method use it.
    /// </summary>
    protected MainPageController controller;

    /// <summary>
    /// Unset until a subclass assigns it, and ActivePage and InactivePage need it set.
    /// </summary>
    protected GameObject page;

    public void Init(MainPageController controller)
    {
        this.controller = controller;
    }

    protected void SetBackground(Texture texture)
    {
        controller.SetBackgroundTexture(texture);
    }

    public virtual void MoveToMenu(){
        controller.MoveToSubmenu(PageStatus.Menu);
    }

    public virtual void MoveToStageSelect(){
        controller.MoveToSubmenu(PageStatus.StageSelect);
    }

    public virtual void MoveToCardMenu()
    {
        controller.MoveToSubmenu(PageStatus.Card);
    }

    public virtual void MoveToShop()
    {
        controller.MoveToSubmenu(PageStatus.Shop);
    }

    public virtual void MoveToGacha()
    {
        controller.MoveToSubmenu(PageStatus.Gacha);
    }

    public virtual void MoveToFriend()
    {
        controller.MoveToSubmenu(PageStatus.Friend);
    }

    public virtual void MoveToPresent()
    {
        controller.MoveToSubmenu(PageStatus.Present);
    }

    public virtual void MoveToCapture()
    {
        controller.MoveToSubmenu(PageStatus.Capture);
    }

    public virtual void MoveToSetting()
    {
        controller.MoveToSubmenu(PageStatus.Setting);
    }

    public virtual void MoveToRule()
    {
        controller.MoveToSubmenu(PageStatus.Rule);
    }

    public virtual void MoveToSerialCode()
    {
        controller.MoveToSubmenu(PageStatus.SerialCode);
    }

    public virtual void MoveToRalbenor()
    {
        controller.MoveToSubmenu(PageStatus.Ralbenor);
    }

    public abstract void Show();

    public abstract void Hide();

    protected void ActivePage(){
        page.SetActive(true);
    }

    protected void InactivePage(){
        page.SetActive(false);
    }

    /// <summary>
    /// Yielding the unload operation resumes the coroutine only after unused assets are released.
    /// </summary>
    private IEnumerator UnloadUnusedAssetsCoroutine(){
        yield return Resources.UnloadUnusedAssets();
    }
}
