/*
 * Plays the card-event animations on the UI canvas, then animates sheep cards moving between field
 * slots, the per-group sheep mountains and an exclusion point. startEffect chooses a nested
 * IEffect from the card type, plays a sound and runs that effect's coroutine. Most effects spawn
 * prefabs from _go_effect on field or hand slots, poll the last prefab's animation start and end
 * flags, and destroy the prefabs. They then call funcBefore, optionally run EffectSheepMoveCard,
 * and call funcAfter. The nested classes reach this component through the static _em, which Start
 * sets. The move coroutines count pending iTween completions in _moveNum, MoveCardEnd decrements
 * it, and _bCancel ends any wait early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using Shephy;
using Zalletix.Data;
using aldaTix;
using aldaTix.i;
using i = aldaTix.i;
using Sound = aldaTix.Sound;

namespace Zalletix.Game
{
    /// <summary>
    /// Scene component that runs every effect coroutine. resetSetting comes from ISetting and
    /// decides whether effects are drawn at all.
    /// </summary>
    public class EffectManager : MonoBehaviour, ISetting
    {
        /// <summary>
        /// One coroutine per effect kind. Each implementation in this file calls funcBefore and
        /// then funcAfter, whether it animates or exits early, so callers can rely on both
        /// callbacks running in that order.
        /// </summary>
        private interface IEffect
        {
            IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter);
        }
        /// <summary>
        /// Animates a sheep arriving in the first empty field slot. That slot's index equals the
        /// current field count, so with 3 sheep on the field, prefab 0 appears on slot 3.
        /// </summary>
        private class AddSheep : IEffect
        {
            public AddSheep()
            {
            }

            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                List<CardSheep> list = Shephy.ManagerField.getCopyFieldCard();
                // A full field has no free slot to mark, so both callbacks run with no animation
                // and no sheep move.
                if (list.Count >= Shephy.Std.MAX_SHEEP_MOUNTAIN)
                {
                    funcBefore();
                    funcAfter();
                    yield break;
                }
                List<int> list_index = new List<int>();
                list_index.Add(list.Count);
                yield return _em.basicEffect(0, list_index, funcBefore, funcAfter);
            }
        }
        /// <summary>
        /// Marks up to three consecutive empty field slots, starting at the field count. It skips
        /// everything when the field is full or when no field sheep has a group other than NON.
        /// </summary>
        private class Flourish : IEffect
        {
            public Flourish()
            {
            }

            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                List<CardSheep> list = Shephy.ManagerField.getCopyFieldCard();
                bool fg = false;
                foreach (var cs in list)
                {
                    if (cs.group != CardSheep.Group.NON)
                    {
                        fg = true;
                        break;
                    }
                }
                if (list.Count >= Shephy.Std.MAX_SHEEP_MOUNTAIN || !fg)
                {
                    funcBefore();
                    funcAfter();
                    yield break;
                }
                List<int> list_index = new List<int>();
                // The loop stops at the limit. With a field count of c and a limit of c+2, only
                // slots c and c+1 get prefab 0.
                for (int i = 0; i < 3; i++)
                {
                    int temp = list.Count + i;
                    if (temp >= Shephy.Std.MAX_SHEEP_MOUNTAIN)
                    {
                        break;
                    }
                    list_index.Add(temp);
                }
                yield return _em.basicEffect(0, list_index, funcBefore, funcAfter);
            }
        }
        /// <summary>
        /// _list[0] is the selected field slot. Every field slot whose sheep shares that slot's
        /// group gets prefab 1. For example, if slots 0 and 2 share the selected group, both are
        /// marked.
        /// </summary>
        private class Plague : IEffect
        {
            private List<int> _list;
            public Plague(List<int> list)
            {
                _list = list;
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                // An empty selection runs both callbacks without the animation or the sheep move
                // that basicEffect would add.
                if (_list.Count <= 0)
                {
                    funcBefore();
                    funcAfter();
                    yield break;
                }
                // The selected card comes from the live field, while the slots compared against it
                // come from a copy taken on the next line.
                CardSheep csSelect = Shephy.ManagerField.getFieldCard(_list[0]);
                List<CardSheep> list = Shephy.ManagerField.getCopyFieldCard();
                List<int> list_temp = new List<int>();
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].group != csSelect.group)
                    {
                        continue;
                    }
                    list_temp.Add(i);
                }
                yield return _em.basicEffect(1, list_temp, funcBefore, funcAfter);
            }
        }
        /// <summary>
        /// Passes its field slots straight to basicEffect with prefab 2. An empty list skips the
        /// animation but still runs the sheep move.
        /// </summary>
        private class LightningEffect : IEffect
        {
            private List<int> _list;
            public LightningEffect(List<int> list)
            {
                _list = list;
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                yield return _em.basicEffect(2, _list, funcBefore, funcAfter);
            }
        }
        /// <summary>
        /// Same flow as LightningEffect, using prefab 3 on the given field slots.
        /// </summary>
        private class FallingRock : IEffect
        {
            private List<int> _list;
            public FallingRock(List<int> list)
            {
                _list = list;
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                yield return _em.basicEffect(3, _list, funcBefore, funcAfter);
            }
        }
        /// <summary>
        /// Same flow as LightningEffect, using prefab 4 on the given field slots.
        /// </summary>
        private class Storm : IEffect
        {
            private List<int> _list;
            public Storm(List<int> list)
            {
                _list = list;
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                yield return _em.basicEffect(4, _list, funcBefore, funcAfter);
            }
        }
        /// <summary>
        /// Same flow as LightningEffect, using prefab 5 on the given field slots.
        /// </summary>
        private class Wolves : IEffect
        {
            private List<int> _list;
            public Wolves(List<int> list)
            {
                _list = list;
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                yield return _em.basicEffect(5, _list, funcBefore, funcAfter);
            }
        }
        /// <summary>
        /// Plays prefab 6 once on the canvas instead of on a slot. When the animation finishes, the
        /// sheep move runs between the two callbacks.
        /// </summary>
        private class Meteor : IEffect
        {
            public Meteor()
            {
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                GameObject go = Instantiate(_em._go_effect[6]);
                go.transform.SetParent(_em._canvas.transform, false);
                var iAnime = go.GetComponent<i.IAnimationEvent>();
                // Polls every 0.1 s, first until the animation reports it has started and then
                // until it reports it has ended. The prefab is destroyed only after both flags are
                // seen.
                while (!iAnime.isStart())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                while (!iAnime.isEnd())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                Destroy(go);
                funcBefore();
                yield return _em.EffectSheepMoveCard();
                funcAfter();
            }
        }
        /// <summary>
        /// Has no prefab of its own. With a non-empty list the sheep move runs between the
        /// callbacks; with an empty list the move is skipped entirely.
        /// </summary>
        private class Slump : IEffect
        {
            private List<int> _list;
            public Slump(List<int> list)
            {
                _list = list;
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                if (_list.Count <= 0)
                {
                    funcBefore();
                    funcAfter();
                    yield break;
                }
                funcBefore();
                yield return _em.EffectSheepMoveCard();
                funcAfter();
            }
        }
        /// <summary>
        /// Plays prefab 8 on the canvas. Unlike Meteor, it runs no sheep move between the
        /// callbacks.
        /// </summary>
        private class Shephion : IEffect
        {
            public Shephion()
            {
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                GameObject go = Instantiate(_em._go_effect[8]);
                go.transform.SetParent(_em._canvas.transform, false);
                var iAnime = go.GetComponent<i.IAnimationEvent>();
                while (!iAnime.isStart())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                while (!iAnime.isEnd())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                Destroy(go);
                funcBefore();
                funcAfter();
            }
        }
        /// <summary>
        /// _list holds hand indices, and at least two are needed. The first hand card that is not
        /// the played type flies to the exclusion point. The played type is ALL_PURPOSE_SHEEP when
        /// the flag is set and PLANNING_SHEEP otherwise. If every entry is the played type, index
        /// stays 0.
        /// </summary>
        private class PlanningSheep : IEffect
        {
            private List<int> _list;
            private bool _bAllpurposesheep;
            public PlanningSheep(List<int> list, bool bAllpurposesheep)
            {
                _list = list;
                _bAllpurposesheep = bAllpurposesheep;
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                if (_list.Count <= 1)
                {
                    funcBefore();
                    funcAfter();
                    yield break;
                }
                var isUnderStanding = false;
                var dic = BetweenScenes.getDic();
                // The mode is stored in the dictionary as a boxed long. It must be unboxed as long
                // before it is narrowed to int; a direct int cast of the object would throw.
                if ( ((int)(long)dic[BetweenScenes.GAME_MODE]) == (int)BetweenScenes.GAME_MODE_TYPE.UNDERSTANDING )
                {
                    isUnderStanding = true;
                }
                var list_handCard = Shephy.ManagerHandCard.getCopyHandCard();
                int index = 0;
                foreach (var i in _list)
                {
                    if( list_handCard[i].type == (_bAllpurposesheep ? CardEvent.Type.ALL_PURPOSE_SHEEP : CardEvent.Type.PLANNING_SHEEP) )
                    {
                        continue;
                    }
                    index = i;
                    break;
                }
                _em._drawManager.setHideCardByHandCard(index, false);
                // Passing exclusion true sends the card to _trans_exclusion rather than the
                // graveyard. The coroutine waits for this flight before the callbacks run.
                yield return _em.EffectEventMoveCard(list_handCard[index], false, true);
                funcBefore();
                funcAfter();
                // Leaves the shared hand image enabled but hidden, which is the state Start sets
                // up and the state Inspiration and SheepDog expect.
                _em._image_handCard.enabled = true;
                _em._image_handCard.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Finds the first INSPIRATION card in the hand and plays prefab 10 on it. If there is no
        /// such card, both callbacks run with nothing shown.
        /// </summary>
        private class Inspiration : IEffect
        {
            public Inspiration()
            {
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                var list_handCard = Shephy.ManagerHandCard.getCopyHandCard();
                int index = -1;
                for (int i = 0; i < list_handCard.Count; i++ )
                {
                    if (list_handCard[i].type == CardEvent.Type.INSPIRATION)
                    {
                        index = i;
                        break;
                    }
                }
                if (index <= -1)
                {
                    funcBefore();
                    funcAfter();
                    yield break;
                }
                var isUnderStanding = false;
                var dic = BetweenScenes.getDic();
                if ( ((int)(long)dic[BetweenScenes.GAME_MODE]) == (int)BetweenScenes.GAME_MODE_TYPE.UNDERSTANDING )
                {
                    isUnderStanding = true;
                }
                Transform trans = null;
                // In UNDERSTANDING mode the prefab is attached to the shared hand image. That
                // image is activated with its Image component disabled, so only the effect is
                // visible. The state is reversed after the callbacks.
                if (isUnderStanding)
                {
                    trans = _em._image_handCard.transform;
                    _em._image_handCard.gameObject.SetActive(true);
                    _em._image_handCard.enabled = false;
                }
                if (!isUnderStanding)
                {
                    // In other modes the prefab sits on the hand slot that matches the card's
                    // position in the hand.
                    trans = _em._trans_handCard[index].transform;
                }

                GameObject go = Instantiate(_em._go_effect[10]);
                go.transform.SetParent(trans, false);
                var iAnime = go.GetComponent<IAnimationEvent>();
                while (!iAnime.isStart())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                while (!iAnime.isEnd())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                Destroy(go);
                funcBefore();
                funcAfter();
                if (isUnderStanding)
                {
                    _em._image_handCard.gameObject.SetActive(false);
                    _em._image_handCard.enabled = true;
                }
            }
        }
        /// <summary>
        /// Plays prefab 11 on every hand card in _list that is not the played type. After the
        /// animation, the last such card flies to the graveyard, because exclusion is false.
        /// </summary>
        private class SheepDog : IEffect
        {
            private List<int> _list;
            private bool _bAllpurposesheep;
            public SheepDog(List<int> list, bool bAllpurposesheep)
            {
                _list = list;
                _bAllpurposesheep = bAllpurposesheep;
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                if (_list.Count <= 1)
                {
                    funcBefore();
                    funcAfter();
                    yield break;
                }
                var isUnderStanding = false;
                var dic = BetweenScenes.getDic();
                if ( ((int)(long)dic[BetweenScenes.GAME_MODE]) == (int)BetweenScenes.GAME_MODE_TYPE.UNDERSTANDING )
                {
                    isUnderStanding = true;
                }
                // Effloc ends as the last non-played hand index in _list. It stays 0 if no entry
                // qualifies.
                int Effloc = 0;
                var list_handCard = Shephy.ManagerHandCard.getCopyHandCard();
                List<GameObject> list_go = new List<GameObject>();
                foreach (var index in _list)
                {
                    if( list_handCard[index].type == (_bAllpurposesheep ? CardEvent.Type.ALL_PURPOSE_SHEEP : CardEvent.Type.SHEEP_DOG) )
                    {
                        continue;
                    }
                    Transform trans = null;
                    if (isUnderStanding)
                    {
                        // In UNDERSTANDING mode every qualifying card reuses the one shared image.
                        // Each pass overwrites the sprite, so the last qualifying card's art is
                        // the one shown.
                        _em._image_handCard.sprite = DrawManager.getEventCard(list_handCard[index]);
                        _em._image_handCard.gameObject.SetActive(true);
                        trans = _em._image_handCard.transform;
                    }
                    if (!isUnderStanding)
                    {
                        trans = _em._trans_handCard[index].transform;
                    }
                    GameObject go = Instantiate(_em._go_effect[11]);
                    go.transform.SetParent(trans, false);
                    list_go.Add(go);
                    Effloc = index;
                }
                // Only the last spawned prefab is polled. The others are assumed to finish with
                // it, and all of them are destroyed together.
                var iAnime = list_go[list_go.Count - 1].GetComponent<i.IAnimationEvent>();
                while (!iAnime.isStart())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                while (!iAnime.isEnd())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                // Hides the shared image in every mode. This matters after UNDERSTANDING mode,
                // where the loop activated it.
                _em._image_handCard.gameObject.SetActive(false);
                foreach (var go in list_go)
                {
                    Destroy(go);
                }
                _em._drawManager.setHideCardByHandCard(Effloc, false);
                yield return _em.EffectEventMoveCard(list_handCard[Effloc], false, false);
                funcBefore();
                funcAfter();
            }
        }
        /// <summary>
        /// Like basicEffect with prefab 12 on each given field slot. The difference is that an
        /// empty list skips the sheep move as well as the animation.
        /// </summary>
        private class Crowding : IEffect
        {
            private List<int> _list;
            public Crowding(List<int> list)
            {
                _list = list;
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                if (_list.Count <= 0)
                {
                    funcBefore();
                    funcAfter();
                    yield break;
                }
                List<GameObject> list_go = new List<GameObject>();
                for (int i = 0; i < _list.Count; i++ )
                {
                    GameObject go = Instantiate(_em._go_effect[12]);
                    var trans = _em._trans_field[_list[i]].transform;
                    go.transform.SetParent(trans, false);
                    list_go.Add(go);
                }
                var iAnime = list_go[list_go.Count - 1].GetComponent<IAnimationEvent>();
                while (!iAnime.isStart())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                while (!iAnime.isEnd())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                foreach (var go in list_go)
                {
                    Destroy(go);
                }
                funcBefore();
                yield return _em.EffectSheepMoveCard();
                funcAfter();
            }
        }
        private class FillTheEarth : IEffect
        {
            private List<int> _list;
            public FillTheEarth(List<int> list)
            {
                _list = list;
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                // The contents of _list only decide whether the effect plays. The single prefab 13
                // always goes on field slot 3.
                if (_list.Count <= 0)
                {
                    funcBefore();
                    funcAfter();
                    yield break;
                }
                List<int> list_pos = new List<int>();
                list_pos.Add(3);
                yield return _em.basicEffect(13, list_pos, funcBefore, funcAfter);
            }
        }
        private class Dominion : IEffect
        {
            private List<int> _list;
            public Dominion(List<int> list)
            {
                _list = list;
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                if (_list.Count <= 0)
                {
                    funcBefore();
                    funcAfter();
                    yield break;
                }
                List<int> list_pos = new List<int>();
                // Picks the smallest entry, compared against a starting value of 6. For {4, 2, 5}
                // prefab 14 goes on slot 2; if every entry is 6 or more, slot 6 is used.
                int min = 6;
                foreach (var i in _list)
                {
                    if (min > i)
                    {
                        min = i;
                    }
                }
                list_pos.Add(min);
                yield return _em.basicEffect(14, list_pos, funcBefore, funcAfter);
            }
        }
        /// <summary>
        /// Same flow as LightningEffect, using prefab 15 on the given field slots.
        /// </summary>
        private class GoldenHooves : IEffect
        {
            private List<int> _list;
            public GoldenHooves(List<int> list)
            {
                _list = list;
            }
            public IEnumerator updateEffect(UnityAction funcBefore, UnityAction funcAfter)
            {
                yield return _em.basicEffect(15, _list, funcBefore, funcAfter);
            }
        }

        /// <summary>
        /// Effect prefabs, indexed by the numbers the nested effects pass in (up to 15 in this
        /// file).
        /// </summary>
        [SerializeField]
        private GameObject[] _go_effect;
        /// <summary>
        /// Anchor of each field slot. The same index selects the matching entry in
        /// _go_fieldSheepMove.
        /// </summary>
        [SerializeField]
        private Transform[] _trans_field;
        /// <summary>
        /// Anchor of each hand slot, indexed by position in the hand.
        /// </summary>
        [SerializeField]
        private Transform[] _trans_handCard;
        [SerializeField]
        private Canvas _canvas;
        [SerializeField]
        private DrawManager _drawManager;
        /// <summary>
        /// Supplies the screen positions of sheep-mountain cards and redraws each pile's visible
        /// count.
        /// </summary>
        [SerializeField]
        private CrumbleDeck _crumbleDeck;
        /// <summary>
        /// Shared image used to show a hand card in UNDERSTANDING mode. Start hides it, and the
        /// hand effects restore that hidden state.
        /// </summary>
        [SerializeField]
        private Image _image_handCard;

        /// <summary>
        /// One moving card image per field slot. MoveCardStart and MoveCardEnd show and hide these
        /// images.
        /// </summary>
        [SerializeField]
        private GameObject[] _go_fieldSheepMove;

        /// <summary>
        /// The single image that carries an event card from the hand to the exclusion point or the
        /// graveyard.
        /// </summary>
        [SerializeField]
        private GameObject _go_eventCardMove;

        [SerializeField]
        private Transform _trans_exclusion;      //! 退場時移動する表示へのTransComponent

        [SerializeField]
        private Transform _trans_dustbox;        //! 墓場へのTransComponent

        /// <summary>
        /// Set by resetSetting. When false, startEffect runs only the callbacks and
        /// EffectEventMoveCard returns at once.
        /// </summary>
        bool _canEffect = true;

        /// <summary>
        /// Set by the cancel button and cleared at the start of each move coroutine. While set, the
        /// waiting loops exit and both tween callbacks do nothing.
        /// </summary>
        private bool _bCancel = false;

        [SerializeField]                         //! 移動にかかる時間
        private float _moveTime = 0.5f;

        [SerializeField]                         //! カードを移動する間隔
        private float _delay = 0.2f;

        /// <summary>
        /// Duration of the event-card flight. Twice this value is also the flight's timeout.
        /// </summary>
        [SerializeField]
        private float _eventMoveTime = 0.5f;

        /// <summary>
        /// Degrees added to the flying card's z rotation on each frame.
        /// </summary>
        [SerializeField]
        private float _eventRotation = 1.0f;

        /// <summary>
        /// Number of tween completions still expected. Each card adds 2, one for its move tween and
        /// one for its scale tween, and every MoveCardEnd call subtracts 1.
        /// </summary>
        private int _moveNum = 0;

        /// <summary>
        /// Code carried in the tween parameters: 1 dead, 2 exchange leaving the field, 3 exclusion,
        /// 5 alive arriving, 6 exchange arriving. Values below 5 mean leaving the field.
        /// </summary>
        private  int _moveType;

        /// <summary>
        /// Scale the flying event card tweens to.
        /// </summary>
        [SerializeField]                         //! カードのスケーリング倍率
        private float _eventScale;

        private string strMoveTweenId = string.Empty;
        private string strScaleTweenId = string.Empty;

        /// <summary>
        /// Working copy of the field. MoveCardEnd removes and appends cards here so the field can
        /// be redrawn without touching the managers.
        /// </summary>
        List<CardSheep> _list_fieldCard;

        /// <summary>
        /// Working copy of each group's pile, indexed by group number. MoveCardEnd inserts returned
        /// cards at the front.
        /// </summary>
        List<List<CardSheep>> _list_SheepMountain;

        /// <summary>
        /// Pending moves keyed by reserve kind. Exchange entries pack two numbers: entry / 100 is
        /// the field slot and entry % 100 is the group, so 305 means slot 3, group 5.
        /// </summary>
        Dictionary<ManagerField.reserveNumber, List<int>> _list_move;

        Sound.Sound _sound;

        /// <summary>
        /// Static handle the nested effects use. Start sets it, so effects depend on Start having
        /// run, and the last instance to start is the one used.
        /// </summary>
        static EffectManager _em;
        public EffectManager()
        {

        }
        /// <summary>
        /// Reads the effect setting first. _em is assigned only after the shared image is hidden,
        /// so effects see a fully set-up component.
        /// </summary>
        void Start()
        {
            resetSetting();
            _sound = Sound.Sound.getInstance();
            _image_handCard.gameObject.SetActive(false);
            _em = this;
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// EFFECT_DRAW is stored as a boxed long, and 0 turns effects off. Any other value leaves
        /// _canEffect true.
        /// </summary>
        public void resetSetting()
        {
            var dic = BetweenScenes.getDic();
            _canEffect = true;
            if( (long)(dic[BetweenScenes.EFFECT_DRAW]) == 0)
            {
                _canEffect = false;
            }
        }

        /// <summary>
        /// Maps the card type to an effect. MULTIPLY and BE_FRUITFUL share AddSheep, and PLAGUE and
        /// MUTTON share Plague. Types with no case still play their sound, and then the callbacks
        /// run at once.
        /// </summary>
        public void startEffect(CardEvent ce, List<int> list, UnityAction funcBefore, UnityAction funcAfter,bool bAllpurposesheep)
        {
            if (!_canEffect)
            {
                funcBefore();
                funcAfter();
                return;
            }
            IEffect e = null;
            switch (ce.type)
            {
                case CardEvent.Type.FLOURISH:
                    {
                        e = new Flourish();
                    }
                    break;
                case CardEvent.Type.MULTIPLY:
                case CardEvent.Type.BE_FRUITFUL:
                    {
                        e = new AddSheep();
                    }
                    break;
                case CardEvent.Type.PLAGUE:
                case CardEvent.Type.MUTTON:
                    {
                        e = new Plague(list);
                    }
                    break;
                case CardEvent.Type.LIGHTNING:
                    {
                        e = new LightningEffect(list);
                    }
                    break;
                case CardEvent.Type.FALLING_RACK:
                    {
                        e = new FallingRock(list);
                    }
                    break;
                case CardEvent.Type.STORM:
                    {
                        e = new Storm(list);
                    }
                    break;
                case CardEvent.Type.WOLVES:
                    {
                        e = new Wolves(list);
                    }
                    break;
                case CardEvent.Type.METEOR:
                    {
                        e = new Meteor();
                    }
                    break;
                case CardEvent.Type.SLUMP:
                    {
                        e = new Slump(list);
                    }
                    break;
                case CardEvent.Type.SHEPHION:
                    {
                        e = new Shephion();
                    }
                    break;
                case CardEvent.Type.PLANNING_SHEEP:
                    {
                        e = new PlanningSheep(list, bAllpurposesheep);
                    }
                    break;
                case CardEvent.Type.INSPIRATION:
                    {
                        e = new Inspiration();
                    }
                    break;
                case CardEvent.Type.SHEEP_DOG:
                    {
                        e = new SheepDog(list, bAllpurposesheep);
                    }
                    break;
                case CardEvent.Type.CROWDING:
                    {
                        e = new Crowding(list);
                    }
                    break;
                case CardEvent.Type.FILL_THE_EARTH:
                    {
                        e = new FillTheEarth(list);
                    }
                    break;
                case CardEvent.Type.DOMINION:
                    {
                        e = new Dominion(list);
                    }
                    break;
                case CardEvent.Type.GOLDEN_HOOVES:
                    {
                        e = new GoldenHooves(list);
                    }
                    break;
            }
            // The sound key is the numeric card type, so a type whose value is 7 plays "SE/7".
            _sound.play("SE/" + ((int)ce.type).ToString());
            if (e != null)
            {
                StartCoroutine(e.updateEffect(funcBefore, funcAfter));
            }
            else
            {
                funcBefore();
                funcAfter();
            }
        }

        /// <summary>
        /// Marks each given field slot with the chosen prefab and waits on the last one. It then
        /// runs funcBefore, the sheep move and funcAfter. An empty list skips only the marking.
        /// </summary>
        IEnumerator basicEffect(int effectIndex, List<int> _list, UnityAction funcBefore, UnityAction funcAfter)
        {
            if (_list.Count > 0)
            {
                List<GameObject> list_go = new List<GameObject>();
                foreach (var index in _list)
                {
                    var trans = _em._trans_field[index].transform;
                    GameObject go = Instantiate(_em._go_effect[effectIndex]);
                    // Passing false keeps the prefab's local transform, so it lands relative to
                    // the slot's own origin.
                    go.transform.SetParent(trans, false);
                    list_go.Add(go);
                }
                var iAnime = list_go[list_go.Count - 1].GetComponent<i.IAnimationEvent>();
                while (!iAnime.isStart())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                while (!iAnime.isEnd())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                foreach (var go in list_go)
                {
                    Destroy(go);
                }
            }
            funcBefore();
            yield return StartCoroutine(EffectSheepMoveCard());
            funcAfter();
        }
        /// <summary>
        /// Flies the event card from its hand position to the exclusion point (exclusion true) or
        /// the graveyard. The card scales to _eventScale and spins on every frame until both tweens
        /// report completion, a cancel arrives, or the timeout passes.
        /// </summary>
        public IEnumerator EffectEventMoveCard(CardEvent ce,bool slide,bool exclusion,bool normal = true)
        {
            if (!_canEffect)
            {
                yield break;
            }
            _bCancel = false;
            Hashtable table = new Hashtable();
            table["time"] = _eventMoveTime;
            table["easeType"] = "easeOutCirc";
            table["oncomplete"] = "MoveCardEnd";
            table["oncompletetarget"] = gameObject;
            // Empty parameters make MoveCardEnd skip parsing and only decrement _moveNum.
            table["oncompleteparams"] = string.Empty;
            Image img = _go_eventCardMove.GetComponent<Image>();
            img.sprite = DrawManager.getEventCard(ce);
            _go_eventCardMove.GetComponent<RectTransform>().position = _drawManager.getHandCardPosition(ce, slide,normal);
            _go_eventCardMove.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            img.enabled = true;
            Vector2 pos;
            if (exclusion)
            {
                pos = _trans_exclusion.position;
            }
            else
            {
                pos = _trans_dustbox.position;
            }
            table["x"] = pos.x;
            table["y"] = pos.y;
            iTween.MoveTo(_go_eventCardMove, table);
            // The same table is reused for the scale tween, with x and y replaced and a linear
            // ease.
            table["x"] = _eventScale;
            table["y"] = _eventScale;
            table["easeType"] = "Linear";
            iTween.ScaleTo(_go_eventCardMove, table);
            Vector3 rot = new Vector3();
            // Two completions are expected, one from the move tween and one from the scale tween.
            _moveNum = 2;
            float _timeCheck = 0f;
            while (_moveNum != 0)
            {
                _go_eventCardMove.GetComponent<RectTransform>().eulerAngles = rot;
                // The angle wraps after passing 360, so it stays small however long the flight
                // runs.
                if ((rot.z += _eventRotation) > 360f)
                {
                    rot.z -= 360f;
                }
                // Gives up after twice the move time, which is 1.0 s for the default 0.5 s, or on
                // cancel. It hides the card, and for types other than the two sheep cards it stops
                // running iTween tweens.
                if (_bCancel || _timeCheck > _eventMoveTime * 2f)
                {
                    _go_eventCardMove.GetComponent<Image>().enabled = false;
                    if (ce.type == CardEvent.Type.PLANNING_SHEEP || ce.type == CardEvent.Type.ALL_PURPOSE_SHEEP)
                    {

                    }
                    else
                    {
                        iTween.Stop();
                    }
                    yield break;
                }
                yield return null;
                // Time is added after the frame yield, so the timeout follows real frame time.
                _timeCheck += Time.deltaTime;
            }
            // Only a normal finish reaches this line; the early exit hides the image itself.
            img.enabled = false;
        }
        /// <summary>
        /// Runs in two phases over the reserve lists. First, field cards leave for their group's
        /// pile or the exclusion point. Then pile cards arrive on the field. Each phase launches
        /// staggered tweens and waits until _moveNum drops back to zero.
        /// </summary>
        IEnumerator EffectSheepMoveCard()
        {
            _bCancel = false;
            _drawManager.selectFirstHandCard();
            _list_move = ManagerField.getCopyReserve();                                       //! 処理する対象のリストを作成しコピーする
            _list_SheepMountain = ManagerSheepMountain.getCopySheepMountainCard();            //! 処理対象の羊山リストを作成しコピーする
            _list_fieldCard = ManagerField.getCopyFieldCard();                                //! 処理対象のフィールドリストを作成しコピーする
            Hashtable table = new Hashtable();
            table["time"] = _moveTime;
            table["oncomplete"] = "MoveCardEnd";
            table["onstart"] = "MoveCardStart";
            table["oncompletetarget"] = gameObject;
            table["onstarttarget"] = gameObject;
            // Phase one runs only when something leaves the field.
            if (_list_move[ManagerField.reserveNumber.Dead].Count != 0 || _list_move[ManagerField.reserveNumber.Exchange].Count != 0 || _list_move[ManagerField.reserveNumber.Exclusion].Count != 0)
            {
                _moveNum = 0;
                // Counts cards already sent to each group, so later cards target deeper pile
                // positions. With a pile of 4 and two cards sent, they aim at positions 4 and 5.
                int[] sheepMountainPos = new int[Enum.GetNames(typeof(CardSheep.Group)).Length];
                _moveType = 0;
                ManagerField.reserveNumber rn = ManagerField.reserveNumber.Dead;
                // Dead is handled first, otherwise Exclusion, otherwise Exchange. When Exchange
                // exists alongside another kind, bDouble queues a second pass over Exchange.
                if (_list_move[ManagerField.reserveNumber.Dead].Count != 0)
                {
                    _moveType = 1;
                }
                else if(_list_move[ManagerField.reserveNumber.Exclusion].Count != 0)
                {
                    rn = ManagerField.reserveNumber.Exclusion;
                    _moveType = 3;
                }
                bool bDouble = false;
                if (_list_move[ManagerField.reserveNumber.Exchange].Count != 0)
                {
                    if (_moveType != 0)
                    {
                        bDouble = true;
                    }
                    else
                    {
                        rn = ManagerField.reserveNumber.Exchange;
                        _moveType = 2;
                    }
                }
                for (int i = 0; i < _list_move[rn].Count; i++)
                {
                    // Exchange entries are divided by 100 to get the field slot; the other kinds
                    // store the slot directly.
                    var cs = _list_fieldCard[(rn == ManagerField.reserveNumber.Exchange ? _list_move[rn][i] / 100 : _list_move[rn][i])];
                    // The slot is looked up again from the card reference, and that index selects
                    // the moving image and the anchor.
                    int index = ManagerField.getFieldCardIndex(cs);
                    _drawManager.setHideCardByField(index, false);
                    Image img = _go_fieldSheepMove[index].GetComponent<Image>();
                    img.sprite = DrawManager.getSheepCard(cs);
                    _go_fieldSheepMove[index].GetComponent<RectTransform>().position = _trans_field[index].position;
                    _go_fieldSheepMove[index].GetComponent<RectTransform>().localScale = _trans_field[index].localScale;
                    img.enabled = true;
                    int csNum = (int)cs.group;
                    Vector2 pos;
                    if(_moveType != 3)
                    {
                        pos = _crumbleDeck.movePosSheepMountain(csNum, _list_SheepMountain[csNum].Count + sheepMountainPos[csNum], true);
                    }
                    else
                    {
                        pos = _trans_exclusion.position;
                    }
                    // _moveNum / 2 is the number of cards already launched. With the default 0.2
                    // s, the third card starts after 0.4 s.
                    table["delay"] = _delay * (_moveNum / 2);
                    table["x"] = pos.x;
                    table["y"] = pos.y;
                    table["onstartparams"] = string.Empty;
                    sheepMountainPos[csNum]++;
                    // Only the move tween carries "type-i" for MoveCardEnd to parse. The
                    // parameters are cleared before the scale tween, so its completion only
                    // decrements.
                    table["oncompleteparams"] = _moveType + "-" + i;
                    table["easeType"] = "easeOutCirc";
                    iTween.MoveTo(_go_fieldSheepMove[index], table);
                    if (_moveType != 3)
                    {
                        // Scales the card to the ratio of the pile image size to the field slot
                        // size, so it lands matching the pile art. Exclusion shrinks it to zero.
                        table["x"] = _drawManager._sheepCardDeck[csNum].rectTransform.sizeDelta.x / _trans_field[index].gameObject.GetComponent<RectTransform>().sizeDelta.x;
                        table["y"] = _drawManager._sheepCardDeck[csNum].rectTransform.sizeDelta.y / _trans_field[index].gameObject.GetComponent<RectTransform>().sizeDelta.y;
                    }
                    else
                    {
                        table["x"] = 0;
                        table["y"] = 0;
                    }
                    table["oncompleteparams"] = string.Empty;
                    table["onstartparams"] = string.Empty;
                    table["easeType"] = "Linear";
                    iTween.ScaleTo(_go_fieldSheepMove[index], table);
                    _moveNum += 2;
                    // After the first list ends, setting i to -1 restarts the loop at 0 over
                    // Exchange with type 2. sheepMountainPos is not reset, so these cards stack
                    // after the earlier ones.
                    if (bDouble && (i + 1 == _list_move[rn].Count))
                    {
                        rn = ManagerField.reserveNumber.Exchange;
                        _moveType = 2;
                        bDouble = false;
                        i = -1;
                    }
                }
                // On cancel, all moving images are hidden, tweens are stopped and phase two never
                // runs.
                while (_moveNum != 0)
                {
                    if (_bCancel)
                    {
                        foreach (var go in _go_fieldSheepMove)
                        {
                            go.GetComponent<Image>().enabled = false;
                        }
                        iTween.Stop();
                        yield break;
                    }
                    yield return null;
                }
            }
            if (_list_move[ManagerField.reserveNumber.Exchange].Count == 0)
            {
                // Redraws the field from the working copy that MoveCardEnd has just trimmed. This
                // is skipped when Exchange is pending, because those slots are refilled below.
                _drawManager.dispOnlyFieldSheep(_list_fieldCard);
            }
            if (_list_move[ManagerField.reserveNumber.Alive].Count != 0 || _list_move[ManagerField.reserveNumber.Exchange].Count != 0)
            {
                _moveNum = 0;
                // Alive cards fill consecutive free slots, starting at the field count.
                int index = _list_fieldCard.Count;
                int[] sheepMountainPos = new int[Enum.GetNames(typeof(CardSheep.Group)).Length];
                ManagerField.reserveNumber rn;
                if (_list_move[ManagerField.reserveNumber.Alive].Count != 0)
                {
                    rn = ManagerField.reserveNumber.Alive;
                    _moveType = 5;
                }
                else
                {
                    rn = ManagerField.reserveNumber.Exchange;
                    _moveType = 6;
                }
                for (int i = 0; i < _list_move[rn].Count; i++)
                {
                    if (rn == ManagerField.reserveNumber.Exchange)
                    {
                        // Entries whose group part is 0 have no arrival; the card goes to slot
                        // entry / 100.
                        if (_list_move[rn][i] % 100 == 0)
                        {
                            continue;
                        }
                        index = _list_move[rn][i] / 100;
                    }
                    int csNum = (rn == ManagerField.reserveNumber.Exchange ? _list_move[rn][i] % 100 : _list_move[rn][i]);
                    var cs = _list_SheepMountain[csNum][sheepMountainPos[csNum]];
                    Image img = _go_fieldSheepMove[index].GetComponent<Image>();
                    img.sprite = DrawManager.getSheepCard(cs);
                    // Starts the card at the pile position for count minus cards taken, so each
                    // arrival leaves from the current top.
                    _go_fieldSheepMove[index].GetComponent<RectTransform>().position = _crumbleDeck.movePosSheepMountain(csNum, _list_SheepMountain[csNum].Count - sheepMountainPos[csNum], false);
                    var scaleSet = new Vector2();
                    scaleSet.x = _drawManager._sheepCardDeck[csNum].rectTransform.sizeDelta.x / _trans_field[index].gameObject.GetComponent<RectTransform>().sizeDelta.x;
                    scaleSet.y = _drawManager._sheepCardDeck[csNum].rectTransform.sizeDelta.y / _trans_field[index].gameObject.GetComponent<RectTransform>().sizeDelta.y;
                    _go_fieldSheepMove[index].GetComponent<RectTransform>().localScale = scaleSet;
                    table["delay"] = _delay * (_moveNum / 2);
                    table["x"] = _trans_field[index].position.x;
                    table["y"] = _trans_field[index].position.y;
                    // The start parameters hold the count after this card is taken, and the end
                    // parameters hold this card's pile index. With a pile of 5, the first card
                    // starts with "…-1-…" and MoveCardStart redraws the pile as 4.
                    table["onstartparams"] = _moveType + "-" + i + "-" + (sheepMountainPos[csNum] + 1) + "-" + index;
                    table["oncompleteparams"] = _moveType + "-" + i + "-" + sheepMountainPos[csNum] + "-" + index;
                    // The moving image is not enabled here, so delayed cards stay hidden until
                    // MoveCardStart runs at their start.
                    iTween.MoveTo(_go_fieldSheepMove[index], table);
                    sheepMountainPos[csNum]++;
                    table["x"] = _trans_field[index].localScale.x;
                    table["y"] = _trans_field[index].localScale.y;
                    table["onstartparams"] = string.Empty;
                    table["oncompleteparams"] = string.Empty;
                    iTween.ScaleTo(_go_fieldSheepMove[index], table);
                    // Only matters for Alive; for Exchange, the next entry sets index again.
                    index++;
                    _moveNum += 2;
                }
                while (_moveNum != 0)
                {
                    if (_bCancel)
                    {
                        foreach (var go in _go_fieldSheepMove)
                        {
                            go.GetComponent<Image>().enabled = false;
                        }
                        iTween.Stop();
                        yield break;
                    }
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Hooked to a UI button. It stops the current waits and makes the tween callbacks ignore
        /// further events.
        /// </summary>
        public void OnClickEffectSheepMoveCardCancel()
        {
            _bCancel = true;
        }

        /// <summary>
        /// Handles arrivals only (type 5 or above), with parameters "type-i-taken-slot". It redraws
        /// the pile with the remaining count and shows the moving image as the delayed tween
        /// begins.
        /// </summary>
        public void MoveCardStart(string str)
        {
            if (_bCancel)
            {
                return;
            }
            if (str != string.Empty)
            {
                string[] strInfo = str.Split('-');
                if (int.Parse(strInfo[0]) >= 5)
                {
                    ManagerField.reserveNumber rn = (int.Parse(strInfo[0]) == 5 ? ManagerField.reserveNumber.Alive : ManagerField.reserveNumber.Exchange);
                    int csNum = (rn == ManagerField.reserveNumber.Exchange ? _list_move[rn][int.Parse(strInfo[1])] % 100 : _list_move[rn][int.Parse(strInfo[1])]);
                    int moveCountCard = int.Parse(strInfo[2]);
                    int cardMount = _list_SheepMountain[csNum].Count - moveCountCard;
                    // When cards remain, the pile's top sprite becomes the next card. The count
                    // redraw still runs at 0.
                    if (cardMount > 0)
                    {
                        var card = _list_SheepMountain[csNum][moveCountCard];
                        if (card != null)
                        {
                            _drawManager._sheepCardDeck[csNum].sprite = DrawManager.getSheepCard(card);
                        }
                    }
                    _crumbleDeck.dispOnlySheepMountain(csNum, cardMount);
                    _go_fieldSheepMove[int.Parse(strInfo[3])].GetComponent<Image>().enabled = true;
                }
            }
        }

        /// <summary>
        /// Finishes one tween. A non-empty parameter string means a card move whose result is
        /// applied to the working lists. Every call that is not cancelled then decrements _moveNum.
        /// </summary>
        public void MoveCardEnd(string str)
        {
            // Cancelled calls return before decrementing. The waiting loops exit on _bCancel
            // themselves rather than waiting on _moveNum.
            if (_bCancel)
            {
                return;
            }
            if (str != string.Empty)
            {
                string[] strInfo = str.Split('-');
                if (int.Parse(strInfo[0]) < 5)
                {
                    ManagerField.reserveNumber rn;
                    if (int.Parse(strInfo[0]) == 1)
                    {
                        rn = ManagerField.reserveNumber.Dead;
                    }
                    else if (int.Parse(strInfo[0]) == 2)
                    {
                        rn = ManagerField.reserveNumber.Exchange;
                    }
                    else
                    {
                        rn = ManagerField.reserveNumber.Exclusion;
                    }
                    int index = (rn == ManagerField.reserveNumber.Exchange ? _list_move[rn][int.Parse(strInfo[1])] / 100 : _list_move[rn][int.Parse(strInfo[1])]);
                    // The card is read from the live field at the slot and then matched against
                    // the working copies.
                    CardSheep cs = ManagerField.getFieldCard(index);
                    int num = (int)cs.group;
                    if (rn != ManagerField.reserveNumber.Exclusion)
                    {
                        // Returned cards go to the front of the pile copy, and the pile's top
                        // sprite and count are refreshed. Exclusion cards never reach a pile.
                        _list_SheepMountain[num].Insert(0, cs);
                        _drawManager._sheepCardDeck[num].sprite = DrawManager.getSheepCard(cs);
                        _crumbleDeck.dispOnlySheepMountain(num, _list_SheepMountain[num].Count);
                    }
                    _go_fieldSheepMove[index].GetComponent<Image>().enabled = false;
                    // Exchange cards stay in the working field list, since their slot is refilled
                    // in phase two.
                    if (rn != ManagerField.reserveNumber.Exchange)
                    {
                        _list_fieldCard.Remove(cs);
                    }
                }
                else
                {
                    ManagerField.reserveNumber rn = (int.Parse(strInfo[0]) == 5 ? ManagerField.reserveNumber.Alive : ManagerField.reserveNumber.Exchange);
                    int num = int.Parse(strInfo[3]);
                    // Parameter 3 is the target slot and parameter 2 is the card's index in the
                    // group's pile copy.
                    int numm = rn == ManagerField.reserveNumber.Exchange ? _list_move[rn][int.Parse(strInfo[1])] % 100 : _list_move[rn][int.Parse(strInfo[1])];
                    var cs = _list_SheepMountain[numm][int.Parse(strInfo[2])];
                    _drawManager.setFieldSheepImage(num, cs);
                    _go_fieldSheepMove[num].GetComponent<Image>().enabled = false;
                    _list_fieldCard.Add(cs);
                }
            }
            _moveNum--;
        }
    }
}
