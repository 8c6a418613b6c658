/*
 * Shows three difficulty buttons stacked in the middle of the screen and a back arrow in the
 * corner. Each button is tied to an inventory item: tapping it raises onDifficultySelect with that
 * item, and the arrow raises onBack.
 */
using UnityEngine;

public class DifficultySelectLayer : LayerBase
{
    public delegate void OnDifficultyClick(PlayerInventory.Item item);
    
    public event OnClickAction onBack;
    public event OnDifficultyClick onDifficultySelect;

    public void Init(UIToolkit sprites, UIToolkit sprites2)
    {
        ButtonDesc[] buttons = new ButtonDesc[]{
            new DifficultySelectLayer.ButtonDesc("novice-difficulty.png", PlayerInventory.Item.EasyModeItem),
            new ButtonDesc("intermediate-difficulty.png", PlayerInventory.Item.MediumModeItem),
            new ButtonDesc("expert-difficulty.png", PlayerInventory.Item.HardModeItem),
        };

        UITextureInfo backarrow = sprites2.textureInfoForFilename("back-arrow.png");
        UITextureInfo buttonInfo = sprites.textureInfoForFilename("novice-difficulty.png");
        // The gap is 10% of a button's height; for example, 100-pixel buttons on a 768-pixel
        // screen need (100 + 10) * 3 = 330, so the stack starts at y 219 and the next buttons
        // start at 329 and 439.
        float distBetweenButtons = buttonInfo.sourceSize.y * 0.1f;
        float sizeButtonY = buttonInfo.sourceSize.y;
        float sizeRequired = (sizeButtonY + distBetweenButtons) * buttons.Length;
        float buttonsPosY = (Screen.height - sizeRequired) / 2f;
        float buttonsPosX = (Screen.width - buttonInfo.sourceSize.x) / 2f;

        float buttonPosX = buttonsPosX;
        float buttonPosY = buttonsPosY;

        this.beginUpdates();
        foreach (ButtonDesc desc in buttons) {
            UIButton button = UIZoomButton.create(sprites, desc.filename, desc.filename, 0, 0);
            button.pixelsFromTopLeft( (int)(buttonPosY / UI.scaleFactor),(int)(buttonPosX / UI.scaleFactor),
                                     UIyAnchor.Top, UIxAnchor.Left);
            // The item is copied to a local so each handler keeps its own button's item rather
            // than sharing the loop variable.
            ButtonDesc currentItem = desc;
            button.onTouchUpInside += delegate(UIButton arg1) {
                onDifficultySelect(currentItem.item);
            };
            buttonPosY += sizeButtonY + distBetweenButtons;
            this.addChild(button);
        }
        
        // The arrow sits in the bottom-left corner, inset by the button gap on both sides.
        UIButton backButton = UIZoomButton.create(sprites2, "back-arrow.png", "back-arrow.png", (int)distBetweenButtons, (int)(Screen.height - distBetweenButtons - backarrow.sourceSize.y));
        backButton.onTouchUpInside += delegate(UIButton arg1) {
            onBack();
        };
        this.addChild(backButton);

        this.endUpdates ();
    }

    /// <summary>
    /// Pairs a button's sprite filename with the inventory item reported when that button is
    /// tapped.
    /// </summary>
    public class ButtonDesc
    {
        public string filename;
        public PlayerInventory.Item item;
        
        public ButtonDesc(string filename, PlayerInventory.Item item)
        {
            this.filename = filename;
            this.item = item;
        }
    }
}
