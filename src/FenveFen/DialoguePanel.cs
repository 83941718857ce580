/*
 * Pop-up panel that scales open and closed with DOTween, showing a blocker behind it while open.
 * Any CanvasBlocker click closes it. While shown, it registers with ExternalLinksManager if
 * contains_external_links is set. ShowPannel is the single entry point: it updates pannel_shown,
 * runs the animation, then adds or removes the link. Subclasses can override each step.
 */
using DG.Tweening;
using UnityEngine;

namespace FenveFen
{
    public class DialoguePanel : MonoBehaviour, IExternalLink, IExternalLinkBuilder, IExternalLinkView {
    	public bool contains_external_links = false;													// Flag to identify if panel contains external links in other ui objects

        public RectTransform pannel;																	// Panel RectTransform

        public GameObject blocker;																		// Blocker gameobject

      	public float anim_duration = 0.2f;																// Open/Close animation duration

    	public Ease easing = Ease.InCubic;																// Open/Close animation ease type

    	protected bool pannel_shown;																	// Check if pannel is shown

    	protected virtual void OnEnable()
    	{
    		// Every enable starts the panel hidden, with no tween.
    		ShowPannel(false, false);
            // OnClick is static, so a click on any blocker closes every enabled panel.
            CanvasBlocker.OnClick += OnBlockerClick;
        }

    	protected virtual void OnDisable()
    	{
            CanvasBlocker.OnClick -= OnBlockerClick;
            // A panel disabled while open drops its link, because its close path never runs.
            if (pannel_shown)
            {
                DestroyLink();
            }
        }

        protected virtual void OnBlockerClick()
	    {
	    	ShowPannel(false);
	    }

    	protected virtual void ShowPannel(bool param, bool use_tween = true)
    	{
            pannel_shown = param;
            AnimatePanel(param, use_tween);
            if (pannel_shown)
            {
                CreateLink();
            }
            else
            {
                DestroyLink();
            }
        }

    	protected virtual void AnimatePanel(bool show, bool use_tween)
    	{
    		if (use_tween)
    		{
    			// When showing, objects are activated before the tween, so the scale-up is
    			// visible.
    			if (show)
    			{
    				ActivatePanelObjects(show);
    			}

    			// SetUpdate(true) makes the tween ignore Time.timeScale. When hiding, objects are
    			// deactivated only on completion, so the shrink can play out.
    			TweenParams tParams = new TweenParams().SetEase(easing).SetUpdate(true).OnComplete(delegate {
	    			if(!show) 
	    			{
	    				ActivatePanelObjects(show);
	    			}
	    		});

    			TweenAnimation(show, tParams);
    		}
    		else
    		{
    			NoTweenAction(show);
    			ActivatePanelObjects(show);
    		}
    	}

    	protected virtual Tweener TweenAnimation(bool show, TweenParams tParams)
    	{
    		// Scales from its current scale to 1 or 0 over anim_duration.
    		return pannel.DOScale((show ? 1 : 0), anim_duration).SetAs(tParams);
    	}

    	protected virtual void NoTweenAction(bool show)
    	{
    		pannel.localScale = show ? Vector3.one : Vector3.zero;
    	}

    	protected virtual void ActivatePanelObjects(bool param)
    	{
    		pannel.gameObject.SetActive(param);
    		blocker.SetActive(param);
    	}

        #region IExternalLink implementation

        public bool IsStatic { get { return false; } }

        /// <summary>
        /// Show(true) does nothing; only closing is handled, and it closes instantly.
        /// </summary>
        public void Show(bool param)
        {
            if (!param)
            {
                ShowPannel(false, false);
            }
        }
        
        public void CreateLink()
        {
            if (contains_external_links)
            {
                ExternalLinksManager.Instance.AddLink(this);
            }
        }

        public void DestroyLink()
        {
            if (contains_external_links)
            {
                ExternalLinksManager.Instance.DeleteLink(this);
            }
        }

        #endregion
    }
}
