/*
 * Holds the current lock-on target and places an indicator at its position, hiding the indicator
 * when the target is cleared with null.
 */
using UnityEngine;
using DG.Tweening;

public class LockOnController : Singleton<LockOnController>
{
    public Transform lockOnIndicator;

    public Transform target;
    
    public void SetTarget(Transform target)
    {  
        this.target = target;
         
        bool wasActive = lockOnIndicator.gameObject.activeInHierarchy;
        lockOnIndicator.gameObject.SetActive(target != null);
        if (target != null)
        {
            lockOnIndicator.position = target.position;
        }

        // The indicator pops in only when it goes from hidden to shown: old tweens are finished,
        // then it scales from 2 down to 1 over 0.5 s. Switching between targets just moves it.
        if (!wasActive && lockOnIndicator.gameObject.activeInHierarchy)
        {
            lockOnIndicator.transform.DOComplete();
            lockOnIndicator.transform.localScale = Vector3.one * 2f;
            lockOnIndicator.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
        }
    }
    
}
