/*
 * Fades a menu in and out by changing only the alpha of its background images, front images and
 * texts, keeping their red, green and blue. Enabling hides the fronts and texts and schedules the
 * fade-in after delay seconds. ShowMenuFast jumps straight to the shown alphas, and HideMenu fades
 * everything to zero and then deactivates the object. All fades step by unscaled time, so they run
 * even when the game's time scale is zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuFade : MonoBehaviour
{ 
    public Image[] backgrounds;
    public Image[] fronts;
    public Text[] texts;
    /// <summary>
    /// Seconds before the first fade-in. OnEnable resets it to 0 after scheduling, so later enables
    /// fade in at once.
    /// </summary>
    public float delay;

    /// <summary>
    /// OnEnable leaves backgrounds at their current alpha, so this is the only shown way to start
    /// them from 0.
    /// </summary>
    public void HideBackgrounds() {
        for(int i = 0; i < backgrounds.Length; i++)
        {
            backgrounds[i].color = new Color (backgrounds[i].color.r, backgrounds[i].color.g, backgrounds[i].color.b, 0);
        }          
    }

    void OnEnable() 
    {
        HideGlyphs();
        Invoke("ShowMenu",delay);
        delay = 0f;
    }

    void HideGlyphs()
    {
        for(int i = 0; i < fronts.Length; i++)
        {
            fronts[i].color = new Color (fronts[i].color.r, fronts[i].color.g, fronts[i].color.b, 0);
        }

         for(int i = 0; i < texts.Length; i++)
        {
            texts[i].color = new Color (texts[i].color.r, texts[i].color.g, texts[i].color.b, 0);
        }      
    }

    void ShowMenu() {
        // StartCoroutine cannot run on an inactive object, so the fade-in is skipped if the menu
        // was deactivated during the delay.
        if(gameObject.activeInHierarchy) StartCoroutine(ShowingMenu());
    }

    IEnumerator ShowingMenu() {
        // alpha only times the loop: it rises by 2 per unscaled second, so the fade lasts about
        // half a second, roughly 30 frames at 60 frames per second. Fronts and texts hidden at 0
        // reach 1 at the same moment. Backgrounds move at the same rate toward 0.35, so from 0
        // they arrive after about 0.175 s.
        float alpha = 0;
        while(alpha < 1)
        {
            if(backgrounds.Length > 0)
            {
                for(int i = 0; i < backgrounds.Length; i++)
                {
                    backgrounds[i].color = new Color (
                        backgrounds[i].color.r, backgrounds[i].color.g, backgrounds[i].color.b, 
                        Mathf.MoveTowards(backgrounds[i].color.a, 0.35f, Time.unscaledDeltaTime*2)
                    );
                }
            }
            if(fronts.Length > 0)
            {
                for(int i = 0; i < fronts.Length; i++)
                {
                    fronts[i].color = new Color (
                        fronts[i].color.r, fronts[i].color.g, fronts[i].color.b, 
                        Mathf.MoveTowards(fronts[i].color.a, 1, Time.unscaledDeltaTime*2)
                    );
                }
            }
            if(texts.Length > 0)
            {
                for(int i = 0; i < texts.Length; i++)
                {
                    texts[i].color = new Color (
                        texts[i].color.r, texts[i].color.g, texts[i].color.b, 
                        Mathf.MoveTowards(texts[i].color.a, 1, Time.unscaledDeltaTime*2)
                    );
                }
            }

            alpha = Mathf.MoveTowards(alpha, 1, Time.unscaledDeltaTime*2);
            yield return new WaitForEndOfFrame();
        }
    }

   public void ShowMenuFast() {
        for(int i = 0; i < backgrounds.Length; i++)
        {
            backgrounds[i].color = new Color (backgrounds[i].color.r, backgrounds[i].color.g, backgrounds[i].color.b, 
                0.35f
            );
        }
        for(int i = 0; i < fronts.Length; i++)
        {
            fronts[i].color = new Color (fronts[i].color.r, fronts[i].color.g, fronts[i].color.b, 
                1
            );
        }
        for(int i = 0; i < texts.Length; i++)
        {
            texts[i].color = new Color (texts[i].color.r, texts[i].color.g, texts[i].color.b, 
                1
            );
        }
    }

    public void HideMenu() {
        if (gameObject.activeInHierarchy) StartCoroutine(HidingMenu());
    }

    IEnumerator HidingMenu() {
        // The loop ends on the first front image's alpha, so fronts must hold at least one image.
        // From 1 it reaches 0 in about half a second, and backgrounds starting at 0.35 reach 0
        // before that.
        while(fronts[0].color.a > 0)
        {
            for(int i = 0; i < backgrounds.Length; i++)
            {
                backgrounds[i].color = new Color (backgrounds[i].color.r, backgrounds[i].color.g, backgrounds[i].color.b, 
                    Mathf.MoveTowards(backgrounds[i].color.a, 0, Time.unscaledDeltaTime*2)
                );
            }
            for(int i = 0; i < fronts.Length; i++)
            {
                fronts[i].color = new Color (fronts[i].color.r, fronts[i].color.g, fronts[i].color.b, 
                    Mathf.MoveTowards(fronts[i].color.a, 0, Time.unscaledDeltaTime*2)
                );
            }
            for(int i = 0; i < texts.Length; i++)
            {
                texts[i].color = new Color (texts[i].color.r, texts[i].color.g, texts[i].color.b, 
                    Mathf.MoveTowards(texts[i].color.a, 0, Time.unscaledDeltaTime*2)
                );
            }
            yield return new WaitForEndOfFrame();
        }

        // Once deactivated, the next activation runs OnEnable again, which hides the glyphs and
        // fades in with the delay now at 0.
        gameObject.SetActive(false);
    }
}
