/*
 * Base for full-screen UI layers: an absolute-layout container sized to the screen and anchored
 * top-left. It tracks text instances separately in textChildren. Its hidden setter saves each
 * child's own hidden flag when the layer hides and restores that flag when the layer shows. This
 * lets SetHidden decide how a child will look once a hidden layer is shown again.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayerBase : UIAbstractContainer
{
    public List<UITextInstance> textChildren = new List<UITextInstance>();
    public Dictionary<UISprite, bool> spriteProperties = new Dictionary<UISprite, bool>();
    public Dictionary<UITextInstance, bool> textProperties = new Dictionary<UITextInstance, bool>();

    public int tag { get; set; }

    public delegate void OnClickAction();
    public delegate void OnClickActionWithTag(int tag);

    public LayerBase() : base(UIAbstractContainer.UILayoutType.AbsoluteLayout)
    {
        _width = Screen.width;
        _height = Screen.height;
        UIAnchorInfo anchor = this.anchorInfo;
        anchor.OriginUIyAnchor = UIyAnchor.Top;
        anchor.OriginUIxAnchor = UIxAnchor.Left;
        anchor.UIyAnchor = UIyAnchor.Top;
        anchor.UIxAnchor = UIxAnchor.Left;

    }

    public override bool hidden
    {
        get
        {
            return base.hidden;
        }
        set
        {
            // The snapshot is taken only on a change from visible to hidden, and the restore
            // happens only on a change from hidden to visible. Setting the same value again just
            // forces the text children to it. For example, a button hidden while the layer is
            // visible stays hidden after the layer is hidden and then shown.
            bool needRestoreInfoAboutVisibility = base.hidden != value && value;
            bool needResoreProperties = (base.hidden != value) && (!value);
            foreach (UITextInstance text in textChildren)
            {
                if (needRestoreInfoAboutVisibility)
                {
                    textProperties[text] = text.hidden;
                }
                text.hidden = value;
                if (needResoreProperties && textProperties.ContainsKey(text))
                {
                    text.hidden = textProperties[text];
                }
            }
            if (needRestoreInfoAboutVisibility)
            {
                foreach (UISprite sprite in _children)
                {
                    spriteProperties[sprite] = sprite.hidden;
                }
            }
            // The restore runs after base.hidden so the saved flags are applied last.
            base.hidden = value;
            if (needResoreProperties)
            {
                foreach (UISprite sprite in _children)
                {
                    if (spriteProperties.ContainsKey(sprite))
                    {
                        sprite.hidden = spriteProperties[sprite];
                    }
                }
            }

        }
    }

    /// <summary>
    /// Sets the hidden if LayerBase is hidden, there will no changes. Call before base.hidden = true.
    /// </summary>
    /// <param name='sprite'>
    /// Sprite.
    /// </param>
    /// <param name='hidden'>
    /// Hidden.
    /// </param>
    public void SetHidden(UISprite sprite, bool hidden)
    {
        // While the layer is hidden, only the record changes, and it takes effect when the layer
        // is shown.
        spriteProperties[sprite] = hidden;
        if (!this.hidden) {
            sprite.hidden = hidden;
        }
    }
    
    public virtual void Update()
    {

    }

    public virtual void onEnter()
    {
    }

    public virtual void onExit()
    {
    }


    protected override void layoutChildren()
    {
        // Text children live in textChildren, so their positions are refreshed here before the
        // base layout runs.
        foreach (UITextInstance child in textChildren) {
            child.refreshPosition();
        }
        base.layoutChildren();

    }

    public void addChild(params UITextInstance[] children)
    {
        foreach (UITextInstance child in children)
        {
            // The parent is set before refreshPosition so the position is computed against this
            // layer.
            child.parentUIObject = this;
            textChildren.Add(child);
            child.refreshPosition();
        }
    }
}
