// Stands in for DOTween Pro's DOTweenAnimation: an Inspector-set move of its own transform, built on Start, played back by DOPlayBackwards.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public Vector3 endValueV3;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;

        public Tween tween;

        void Start()
        {
            var t = transform;
            // A UI object moves by its anchored position, as DOTween Pro does for RectTransforms.
            tween = t is RectTransform rt ? rt.DOAnchorPos(endValueV3, duration) : t.DOMove(endValueV3, duration);
            tween.SetEase(easeType).SetAutoKill(false);
        }

        public void DOPlayBackwards() => tween?.PlayBackwards();
    }
}
