/*
 * Spawns cards into CardsQueue until it holds CardsAmountToKeepInQueue cards, and tops it up on
 * each removal until RegularCardsAmount regular cards have been made. The NonSerialized settings
 * must be assigned before Start runs. Regular cards draw from the unlocked leading entries of
 * RegularCardTypes, get a countdown deck number and are linked to their type's preview. Bombs may
 * take a slot once the first card exists and do not count toward the total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pages.Minigames.IntelSort.Cards;
using UniRx;
using UnityEngine;

namespace Pages.Minigames.IntelSort
{
    public class CardsProvider : MonoBehaviour
    {
        public RegularCard RegularCardPrefab;
        public BombCard BombCardPrefab;
        public RegularCardType[] RegularCardTypes;

        [NonSerialized]
        public bool UseBombs;

        [NonSerialized]
        public float BombCardChance;
        [NonSerialized]
        public float BombDetonateDelay;
        [NonSerialized]
        public int BombScorePenalty;
        
        [NonSerialized]
        public int RegularCardTypesUsedAmount;
        [NonSerialized]
        public int RegularCardsAmount;
        [NonSerialized]
        public int NextSymbolAfter;
        
        [NonSerialized]
        public CardsQueue CardsQueue;
        
        public RegularCardPreviewsContainer DragLeftCardsPreviews;
        public RegularCardPreviewsContainer DragRightCardsPreviews;

        /// <summary>
        /// Keyed by RegularCardType instance. Types whose action is neither DragLeft nor DragRight
        /// get no entry, so their cards get no preview target.
        /// </summary>
        private readonly Dictionary<RegularCardType, RegularCardPreview> _regularCardPreviews = new Dictionary<RegularCardType, RegularCardPreview>();

        public int CardsAmountToKeepInQueue;

        public IReadOnlyReactiveProperty<bool> IsFinished { get; private set; }
        
        private IReadOnlyReactiveProperty<int> _providedCards;
        /// <summary>
        /// Starts at 1 so IsFinished reads false between Awake and Start; Start sets the real
        /// count.
        /// </summary>
        private readonly ReactiveProperty<int> _regularCardsLeftToProvide = new ReactiveProperty<int>(1);
        private int _currentRegularCardTypesUsedAmount = 2;
        private bool _firstCardProvided;

        void Awake()
        {
            // Built in Awake so IsFinished exists before other components' Start. _providedCards
            // counts regular cards spawned so far: with RegularCardsAmount 10 and 7 left, it is 3.
            _providedCards = _regularCardsLeftToProvide.Select(s => RegularCardsAmount - s).ToReadOnlyReactiveProperty();
            IsFinished = _regularCardsLeftToProvide.Select(i => i <= 0).ToReadOnlyReactiveProperty();
        }
        
        void Start()
        {
            _regularCardsLeftToProvide.Value = RegularCardsAmount;
            _firstCardProvided = false;
            
            CreateRegularCardPreviews();
            
            Provide();

            // Subscribed after the first fill, so each removal tops the queue up again.
            CardsQueue.Cards.ObserveRemove()
                .Subscribe(_ => Provide())
                .AddTo(this);
        }

        private void CreateRegularCardPreviews()
        {
            for (int i = 0; i < RegularCardTypesUsedAmount; i++)
            {
                RegularCardType regularCardType = RegularCardTypes[i];
                if (regularCardType.RequiredAction == RegularCardAction.DragLeft)
                    _regularCardPreviews[regularCardType] = DragLeftCardsPreviews.Add(regularCardType);
                else if (regularCardType.RequiredAction == RegularCardAction.DragRight)
                    _regularCardPreviews[regularCardType] = DragRightCardsPreviews.Add(regularCardType);
            }
        }

        private void Provide()
        {
            if (IsFinished.Value)
                return;
            
            // Bombs do not decrement the regular count, so the loop stops when the queue is full
            // or when the last regular card has been spawned.
            while (CardsQueue.Cards.Count < CardsAmountToKeepInQueue && !IsFinished.Value)
            {
                // The first card is always regular. After that, with BombCardChance 0.25, roughly
                // one spawn in four is a bomb.
                Card newCard = UseBombs && _firstCardProvided && UnityEngine.Random.Range(0f, 1f) < BombCardChance
                    ? SpawnBombCard()
                    : SpawnRegularCard();

                _firstCardProvided = true;
                
                CardsQueue.Enqueue(newCard);
            }
        }

        private Card SpawnRegularCard()
        {
            // Decremented first, so the unlock formula and the deck number see this card as
            // already provided.
            _regularCardsLeftToProvide.Value--;

            // New symbols unlock gradually: with NextSymbolAfter 5, cards 1 to 4 use two types, 5
            // to 9 use three, capped at the difficulty's type count. NextSymbolAfter of zero gives
            // the maximum at once.
            _currentRegularCardTypesUsedAmount = NextSymbolAfter > 0 ? 2 + Mathf.FloorToInt((float) _providedCards.Value / NextSymbolAfter) : RegularCardTypesUsedAmount;
            // Keeps at least two types and never more than the difficulty allows, which also
            // bounds the index picked below.
            _currentRegularCardTypesUsedAmount = Mathf.Clamp(_currentRegularCardTypesUsedAmount, 2, RegularCardTypesUsedAmount);
            
            // The integer Random.Range excludes its upper bound, so indices run from 0 to count
            // minus 1.
            RegularCardType regularCardType = RegularCardTypes[UnityEngine.Random.Range(0, _currentRegularCardTypesUsedAmount)];

            RegularCard regularCard = Instantiate(RegularCardPrefab);
            // Deck numbers count down: with 10 cards, the first shows 10 and the last shows 1.
            regularCard.DeckNumber.Value = _regularCardsLeftToProvide.Value + 1; 
            regularCard.RequiredAction = regularCardType.RequiredAction;

            RegularCardVisual visual = regularCard.GetComponent<RegularCardVisual>();
            if (visual != null)
                visual.SetSymbol(regularCardType.Image);

            // Types without a preview entry leave the animator's target unset.
            if (_regularCardPreviews.ContainsKey(regularCardType))
            {
                RegularCardAnimator animator = regularCard.GetComponent<RegularCardAnimator>();
                if (animator != null)
                    animator.RegularCardPreview = _regularCardPreviews[regularCardType];
            }
            
            return regularCard;
        }

        private Card SpawnBombCard()
        {
            BombCard bombCard = Instantiate(BombCardPrefab);
            bombCard.ScorePenalty = BombScorePenalty;
            bombCard.DetonateDelay = BombDetonateDelay;
            return bombCard;
        }
    }
}
