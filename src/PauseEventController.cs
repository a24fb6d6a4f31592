/*
 * Pauses or resumes play through the shared static isPause flag. It pauses looping sound effects
 * and sets the speed of every animation state to 0 or 1 on whichever of the player, navigator and
 * enemy models exist; the navigator's iTween motions are paused or resumed as well.
 * pauseModelAnimations also blocks panel moves while paused, while pauseOnlyCharacters leaves them
 * allowed. enableCharacterAnimation is false while paused or while the player is down or falling.
 */
using UnityEngine;

public class PauseEventController : EL_Singleton<PauseEventController> {
	public static bool isPause = false;

	protected override void Initialize(){

	}

	public void pauseModelAnimations(bool stop){
		// stop = true gives speed 0 and isPause true; stop = false gives speed 1 and isPause
		// false.
		float animationSpeed = 0f;

		isPause = true;
		if (!stop){
			animationSpeed = 1f;
			isPause = false;
		}

		if (isPause) {
			GameData.isPanelMoveEnabled = false;
		}else {
			GameData.isPanelMoveEnabled = true;
		}
		
		SoundPool.PauseLoopSEAll(isPause);

		// The navigator and enemy checks below use Unity's object truth test, which is also false
		// for destroyed objects.
		if (GameData.currentCharacterWrapper != null) {
			Animation animationController = GameData.currentCharacterWrapper.getModel().animation;
			setSpeedOnAnimationObject(animationController, animationSpeed);
		}

		if (GameData.currentNaviCharacterWrapper) {
			Animation animationController = GameData.currentNaviCharacterWrapper.getModel().animation;
			setSpeedOnAnimationObject(animationController, animationSpeed);

			if (isPause) {
				iTween.Pause(GameData.currentNaviCharacterWrapper.gameObject);
			}else {
				iTween.Resume(GameData.currentNaviCharacterWrapper.gameObject);
			}
		}

		if (GameData.currentEnemyCharacterWrapper) {
			Animation animationController = GameData.currentEnemyCharacterWrapper.getModel().animation;
			setSpeedOnAnimationObject(animationController, animationSpeed);
		}
	}

	public void setSpeedOnAnimationObject(Animation animationObject, float speed) {
		if (animationObject != null) {
			// Every state gets the same speed, so resuming sets them all to 1 whatever speed they
			// had before.
			foreach (AnimationState state in animationObject) {
				state.speed = speed;
			}
		}
	}

	public void pauseOnlyCharacters(bool stop){
		float animationSpeed = 0f;
		
		isPause = true;
		if (!stop){
			animationSpeed = 1f;
			isPause = false;
		}

		// Unlike pauseModelAnimations, panel moves stay allowed even while paused.
		GameData.isPanelMoveEnabled = true;
		
		SoundPool.PauseLoopSEAll(isPause);
		
		if (GameData.currentCharacterWrapper != null) {
			Animation animationController = GameData.currentCharacterWrapper.getModel().animation;
			setSpeedOnAnimationObject(animationController, animationSpeed);
		}
		
		if (GameData.currentNaviCharacterWrapper) {
			Animation animationController = GameData.currentNaviCharacterWrapper.getModel().animation;
			setSpeedOnAnimationObject(animationController, animationSpeed);

			if (isPause) {
				iTween.Pause(GameData.currentNaviCharacterWrapper.gameObject);
			}else {
				iTween.Resume(GameData.currentNaviCharacterWrapper.gameObject);
			}
		}
		
		if (GameData.currentEnemyCharacterWrapper) {
			Animation animationController = GameData.currentEnemyCharacterWrapper.getModel().animation;
			setSpeedOnAnimationObject(animationController, animationSpeed);
		}		
	}

	public bool enableCharacterAnimation() {
		// currentCharacterWrapper must be non-null here, since it is read without a check.
		if (GameData.currentCharacterWrapper.getCharacterAnimationState() == CharacterWrapper.CHARANIMSTATE_DOWN
		    || GameData.currentCharacterWrapper.getCharacterAnimationState() == CharacterWrapper.CHARANIMSTATE_FALL
		    || isPause){
			return false;
		}else {
			return true;
		}
	}
}
