/*
 * Plays the draw animation for the newest hand card. The coroutine shows the card's large image on
 * a prefab for that hand slot, waits for the animation to end, and then puts the small image into
 * the slot through DrawManager. Start turns animation off in UNDERSTANDING game mode. A cancel
 * from AnimeCancel ends the wait early and keeps animation off until AnimeCancel(false) restores
 * the mode's setting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Shephy;

namespace Zalletix.Game
{
	public class HandCardAnime : MonoBehaviour
	{
		[SerializeField]
		GameObject[] _go_handCardAnime;

		[SerializeField]
		Transform _trans_drawPosition;

		[SerializeField]
		DrawManager _drawManager;

		bool _cancelAnime = false;
		bool _canAnime = true;
		/// <summary>
		/// Holds the value Start gave _canAnime, so AnimeCancel(false) can restore it after a
		/// cancel has cleared _canAnime.
		/// </summary>
		bool _canAnimeTmp = false;

		bool _isEnd = false;

		// Use this for initialization
		void Start()
		{
			var dic = Zalletix.Data.BetweenScenes.getDic();
			_canAnime = true;
			if ((long)dic[Zalletix.Data.BetweenScenes.GAME_MODE] == (long)Std.GameMode.UNDERSTANDING)
			{
				_canAnime = false;
			}

			_canAnimeTmp = _canAnime;

			_cancelAnime = false;
		}

		// Update is called once per frame
		void Update()
		{

		}

		public IEnumerator startAnime(CardEvent ce)
		{
			var list_handCard = ManagerHandCard.getCopyHandCard();
			if (list_handCard.Count > _go_handCardAnime.Length)
			{
				yield break;
			}

			// The newest card is the last one in the copied hand, so a hand of 3 cards uses slot
			// and prefab 2.
			int index = list_handCard.Count - 1;

			var handCard = DrawManager.getBigEventCard(ce);

			if (_cancelAnime)
			{
				handCard = DrawManager.getEventCard(ce);
				_drawManager.setHandCard(handCard, index);
				_canAnime = false;

			}

			if (!_canAnime)
			{
				yield break;
			}

			var handCardAnime = Instantiate(_go_handCardAnime[index]);
			handCardAnime.transform.SetParent(_trans_drawPosition, false);

			EffectImage ei = handCardAnime.GetComponent<EffectImage>();
			ei.image_card.sprite = handCard;
			ei.image_card2.sprite = handCard;

			Animator animator = handCardAnime.GetComponent<Animator>();
			animator.speed = 2f;

			aldaTix.i.IAnimationEvent iAnime = handCardAnime.GetComponent<aldaTix.i.IAnimationEvent>();
			// Polls every 0.1 seconds for the start and then the end of the animation. A cancel
			// ends either wait early, and the final sprite is still set.
			while (!iAnime.isStart() && !_cancelAnime)
			{
				yield return new WaitForSeconds(0.1f);
			}

			while (!iAnime.isEnd() && !_cancelAnime)
			{
				yield return new WaitForSeconds(0.1f);
			}

			handCard = DrawManager.getEventCard(ce);
			_drawManager.setHandCard(handCard, index);

			Destroy(handCardAnime);

		}
		public void AnimeCancel(bool cancel)
		{
			if (cancel)
			{
				_cancelAnime = true;
			}
			else
			{
				_canAnime = _canAnimeTmp;
				_cancelAnime = false;

			}

		}

	}
}
