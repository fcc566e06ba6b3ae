/*
 * Switches a UI button between a released and a pressed look according to the integer type.
 * OnClickUp and OnClickDown mirror each other. Type 2 swaps both images and toggles two objects,
 * type 3 loops a Spine animation, type 0 swaps both images, and any other value swaps only the
 * small image. No reference is null-checked, so each type needs its own fields assigned.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonChangeController : MonoBehaviour
{   
    //Up为普通的按钮，down为按下的按钮 
	public int type;
    public Image Image,ImageSmall;
    public Sprite spriteUp,spriteDown,smallUp,smallDown;
    public GameObject Image2Up,Image2Down;
    public Spine.Unity.SkeletonGraphic skeletonGraphic;

    public void OnClickUp()
    {
        if(type==2)
        {
            Image.sprite=spriteUp;
            // SetNativeSize resizes the image to the new sprite, so up and down sprites of
            // different sizes shift the layout.
            Image.SetNativeSize();

            ImageSmall.sprite = smallUp;
            ImageSmall.SetNativeSize();

            Image2Up.SetActive(true);
            Image2Down.SetActive(false);
        }else if(type==3)
        {
            // This replaces whatever track 0 was playing.
            skeletonGraphic.AnimationState.SetAnimation(0,"animation2",true);
        }
        else
        {
            if(type==0)
            {
                Image.sprite=spriteUp;
                Image.SetNativeSize();
            }
            
            ImageSmall.sprite = smallUp;
            ImageSmall.SetNativeSize();
        }
        
    }
    //按钮按下
    public void OnClickDown()
    {
        if(type==2)
        {
            Image.sprite = spriteDown;
            Image.SetNativeSize();

            ImageSmall.sprite = smallDown;
            ImageSmall.SetNativeSize();

            Image2Up.SetActive(false);
            Image2Down.SetActive(true);

        }else if(type==3)
        {
            skeletonGraphic.AnimationState.SetAnimation(0,"animation",true);
        }
        else
        {
            if(type==0)
            {
                Image.sprite=spriteDown;
                Image.SetNativeSize();
            }
            ImageSmall.sprite = smallDown;
            ImageSmall.SetNativeSize();

        }
        
    }


}
