/*
 * Splash screen that hides its four images on awake, fades each one in and out in turn, and
 * finally switches to the main menu.
 */
using Assets.Scripts.Utils.Tweens;
using UnityEngine;

namespace Assets.Scripts
{
    public class SplashView : ViewBase
    {
        public GameObject FirstImage;
        public GameObject SecondImage;
        public GameObject ThirdImage;
        public GameObject FourthImage;
        public float EffectDuration;
        
        public MenuView MenuView;

        protected override void OnAwake()
        {
            FirstImage.SetActive(false);
            SecondImage.SetActive(false);
            ThirdImage.SetActive(false);
            // Hiding all four first keeps them from showing before their fade-in step.
            FourthImage.SetActive(false);

            PlaySplashEffects();
        }

        private void PlaySplashEffects()
        {
            // TweenSequence.Run8 receives nine steps: eight fades, each given EffectDuration,
            // followed by the switch to MenuView.
            TweenSequence.Run8(
                () => FadeInTween.Run(FirstImage, EffectDuration),
                () => FadeOutTween.Run(FirstImage, EffectDuration),
                () => FadeInTween.Run(SecondImage, EffectDuration),
                () => FadeOutTween.Run(SecondImage, EffectDuration),
                () => FadeInTween.Run(ThirdImage, EffectDuration),
                () => FadeOutTween.Run(ThirdImage, EffectDuration),
                () => FadeInTween.Run(FourthImage, EffectDuration),
                () => FadeOutTween.Run(FourthImage, EffectDuration),
                () => SwitchTo(MenuView)
            );
        }
    }
}
