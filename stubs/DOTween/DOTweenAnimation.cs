// Stands in for DOTween Pro's DOTweenAnimation: an Inspector-set tween of its own transform, built on Start, played back by DOPlayBackwards.
using UnityEngine;

namespace DG.Tweening
{
    public enum DOTweenAnimationType { None, Move, LocalMove, Rotate, Scale }

    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType = DOTweenAnimationType.Move;
        public Vector3 endValueV3;
        public float duration = 1;
        public Ease easeType = Ease.OutQuad;
        public bool autoPlay = true;

        public Tween tween;

        void Start()
        {
            var t = transform;
            switch (animationType)
            {
                // A UI object moves by its anchored position, as DOTween Pro does for RectTransforms.
                case DOTweenAnimationType.Move: tween = t is RectTransform rt ? rt.DOAnchorPos(endValueV3, duration) : t.DOMove(endValueV3, duration); break;
                case DOTweenAnimationType.LocalMove: tween = t.DOLocalMove(endValueV3, duration); break;
                case DOTweenAnimationType.Rotate: tween = t.DORotate(endValueV3, duration); break;
                case DOTweenAnimationType.Scale: tween = t.DOScale(endValueV3, duration); break;
                default: return;
            }
            tween.SetEase(easeType).SetAutoKill(false);
            if (!autoPlay) tween.Pause();
        }

        public void DOPlayBackwards() => tween?.PlayBackwards();
    }
}
