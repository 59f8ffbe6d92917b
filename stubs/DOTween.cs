// Stand-in for DOTween: the camera shake is visual only, so it does nothing here.
namespace DG.Tweening {
	public static class ShortcutExtensions {
		public static void DOShakeRotation (this UnityEngine.Camera target, float duration, float strength, int vibrato, float randomness, bool fadeOut) { }
	}
}
