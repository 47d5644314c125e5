/*
 * Coordinates a group of cards and an optional spinning wheel. It finds the child objects, fills
 * Score and ItemType from a generator, pushes each score to its card and to TicketMoWheel, and
 * switches touch, reveal and attachment animations for the whole group. Each frame, Update feeds
 * the z rotation of AngleObj, or of this object, to TicketMoTrigger, keeps the wheel synced while
 * the stop animation runs, and tells TicketMoGameCore once the score animation started by
 * OnWheelStop has finished. Reset prepares a round, StartWheel and StopWheel or OnWheelStop drive
 * the spin, and OpenAll reveals the cards not yet opened.
 */
using System.Collections.Generic;
using UnityEngine;


public class TicketMoItemSet : MonoBehaviour
{
	/// <summary>
	/// 0 picks random scores; any other value uses the fixed tables in GenerateScore.
	/// </summary>
	public int GenerateMode = 1;
    public List<int> Score;
    public List<int> ItemType;
    public List<string> AllType;
    public List<GameObject> _AllItemObj;
    public TicketMoTrigger Trigger;
    public TicketMoTrigger TriggerStart;
    public TicketMoAnimation ScoreAnimation;
    public TicketMoWheel Wheel;
    public GameObject AngleObj;
    public List<GameObject> AttachList;
    public List<int> AttachMode;
    /// <summary>
    /// Last table row used; it starts at -1 so the first automatic Reset uses row 0.
    /// </summary>
    private int _nSubStage = -1;
    /// <summary>
    /// Set by StopWheel with animation and cleared by Update once this object's Animation stops;
    /// while it is set, Update keeps the wheel synced.
    /// </summary>
    private bool _bWheelEffect = false;
    /// <summary>
    /// Set by OnWheelStop, after it has checked that ScoreAnimation exists; Update clears it when
    /// the animation stops playing.
    /// </summary>
    private bool _bScoreEffect = false;

    void Awake()
    {
        // A list filled in the editor is kept as is. Otherwise children named Actor1, Actor2 and
        // so on are collected up to Actor100, stopping at the first missing name.
        if(_AllItemObj.Count > 0)
        {
            return;
        }
        for(int i=1; i<=100; i++)
        {
            Transform _Actor = transform.Find("Actor" + i);
            if(!_Actor)
            {
                break;
            }
            _AllItemObj.Add(_Actor.gameObject);
        }

        int idx = 0;
        // Index counts only objects with a TicketMoItem. For [card, sprite, card], the cards get 0
        // and 1 while their list positions are 0 and 2.
        foreach(GameObject _Obj in _AllItemObj)
        {
            TicketMoItem _TMIO = _Obj.GetComponent<TicketMoItem>();
            if(_TMIO)
            {
                _TMIO.Index = idx++;
            }
        }
    }

    void Update()
    {
        float angle = AngleObj ? AngleObj.transform.eulerAngles.z : gameObject.transform.eulerAngles.z;
        if(Trigger)
        {
            Trigger.SetAngle(angle);
        }
        if(Trigger && _bWheelEffect)
        {
            Animation _Anim = GetComponent<Animation>();
            if(_Anim && !_Anim.isPlaying)
            {
                _bWheelEffect = false;
            }
            if(Wheel)
            {
                Wheel.SyncAngle();
            }
        }
        // This path reports the result without a score, unlike a card, which passes its points.
        if(_bScoreEffect && !ScoreAnimation.IsPlaying())
        {
            _bScoreEffect = false;
            TicketMoGameCore.Instance.OnTouchResult();
        }
    }

    public void Reset(int nStage, bool bGenScore = false, int nSubStage = -1)
    {
        if(bGenScore)
        {
			// With no explicit sub-stage, the next table row is used. GenerateScore wraps an index
			// past the last row to 0, so 5 + 1 = 6 becomes 0.
			GenerateScore(GenerateMode, nStage, nSubStage >= 0 ? nSubStage : _nSubStage + 1);
        }
        int idx = 0;
        foreach(GameObject _Obj in _AllItemObj)
        {
            // Objects beyond the Score list get 0; SetScore also updates the card's Order and its
            // wheel slot.
            SetScore(idx, idx < Score.Count ? Score[idx] : 0, nStage);
            TicketMoItem _TMIO = _Obj.GetComponent<TicketMoItem>();
            if(_TMIO)
            {
                _TMIO.HideScore();
                // Show() with no type turns each card face down, touchable and flashing.
                _TMIO.Show();
            }
            idx++;
        }
        if(Wheel)
        {
            // The wheel receives the whole list after the per-slot updates, and then the item
            // types.
            Wheel.SetScore(Score);
            Wheel.Reset(ItemType);
        }
        if(ScoreAnimation)
        {
            ScoreAnimation.Stop();
        }
    }

    public void Show(int nIndex)
    {
        // Only plain sprite objects are switched on here; cards are revealed through their own
        // ShowResult.
        if(nIndex < _AllItemObj.Count && !_AllItemObj[nIndex].GetComponent<TicketMoItem>())
        {
            _AllItemObj[nIndex].GetComponent<UISprite>().enabled = true;
        }
    }

    public void HideAll()
    {
        foreach(GameObject _Obj in _AllItemObj)
        {
            TicketMoItem _TMIO = _Obj.GetComponent<TicketMoItem>();
            if(_TMIO)
            {
                _TMIO.Hide();
            }
            else
            {
                _Obj.GetComponent<UISprite>().enabled = false;
            }
        }
    }

    public int StartWheel()
    {
        StartWheel(-1);
        if(Wheel)
        {
            Wheel.Target = -1;
        }
        return Wheel ? Wheel.Target : -1;
    }
    public int StartWheel(int nIndex)
    {
        // The wheel takes precedence; this object's own Animation plays the spin clip only when
        // there is no wheel. Clearing _bWheelEffect stops Update from syncing during the spin.
        if(Wheel || GetComponent<Animation>())
        {
            AudioManager.Instance.PlaySound(2, true, 1);
            if(Wheel)
            {
                Wheel.StartWheel(nIndex);
            }
            else
            {
                GetComponent<Animation>().Play("Wheel01_Animation", PlayMode.StopAll);
            }
            _bWheelEffect = false;
        }
        // For the spin, mode-0 sprite animations restart and mode-0 Animations play, while other
        // modes are stopped. A sprite animation is reset even without a mode entry, but an
        // Animation without one is left alone.
        for(int i=0; i<AttachList.Count; i++)
        {
            GameObject _Go = AttachList[i];
            if(!_Go)
            {
                continue;
            }
            UISpriteAnimationPlus _Anim = _Go.GetComponent<UISpriteAnimationPlus>();
            if(_Anim)
            {
                _Anim.enabled = false;
                _Anim.Reset();
                if(i < AttachMode.Count && AttachMode[i] == 0)
                {
                    _Anim.enabled = true;
                }
            }
            else
            {
                Animation _Anim2 = _Go.GetComponent<Animation>();
                if(_Anim2 && i < AttachMode.Count)
                {
                    if(AttachMode[i] == 0)
                    {
                        _Anim2.Play();
                    }
                    else
                    {
                        _Anim2.Stop();
                    }
                }
            }
        }
        return Wheel ? Wheel.Target : -1;
    }

    public void StopWheel()
    {
        StopWheel(true);
    }
    public void StopWheel(bool bAnimation)
    {
        // Without animation, only the wheel or the spin clip stops. With it, the spin sound is
        // swapped, the stop clip plays, Update starts syncing the wheel, and the sprite at the
        // slot under the current angle is shown.
        Animation _Anim = GetComponent<Animation>();
        if(Wheel || _Anim)
        {
            if(Wheel)
            {
                Wheel.StopWheel();
            }
            else
            {
                _Anim.Stop();
            }
            if(bAnimation)
            {
                _bWheelEffect = true;
                AudioManager.Instance.StopSound(2);
                AudioManager.Instance.PlaySound(3);
                if(_Anim)
                {
                    _Anim.Play("Wheel03_Animation", PlayMode.StopAll);
                }
                float angle = AngleObj ? AngleObj.transform.eulerAngles.z : gameObject.transform.eulerAngles.z;
                if(Trigger)
                {
                    // RotateIndex maps the angle to a slot from 0 to Part-1; with Part 12, an
                    // angle of 100 gives slot 4.
                    Show(Trigger.RotateIndex(angle));
                }
            }
        }
        // Animations with a non-zero mode now play and mode-0 ones stop, the reverse of
        // StartWheel. Sprite animations restart only for a positive mode, and only when bAnimation
        // is true.
        for(int i=0; i<AttachList.Count; i++)
        {
            GameObject _Go = AttachList[i];
            if(!_Go)
            {
                continue;
            }
            UISpriteAnimationPlus _SpriteAnim = _Go.GetComponent<UISpriteAnimationPlus>();
            if(_SpriteAnim)
            {
                _SpriteAnim.enabled = false;
                _SpriteAnim.Reset();
                if(i < AttachMode.Count && AttachMode[i] > 0 && bAnimation)
                {
                    _SpriteAnim.enabled = true;
                }
            }
            else
            {
                _Anim = _Go.GetComponent<Animation>();
                if(_Anim && i < AttachMode.Count)
                {
                    if(AttachMode[i] == 0)
                    {
                        _Anim.Stop();
                    }
                    else
                    {
                        _Anim.Play();
                    }
                }
            }
        }
    }

    public void EnableTouch(bool bEnable)
    {
        foreach(GameObject _Obj in _AllItemObj)
        {
            TicketMoItem _TMIO = _Obj.GetComponent<TicketMoItem>();
            if(_TMIO)
            {
                _TMIO.EnableTouch(bEnable);
            }
        }
        if(Trigger)
        {
            Trigger.EnableTouch(bEnable);
        }
    }

    public void EnableShowResult(int nIndex)
    {
        if(nIndex < _AllItemObj.Count)
        {
            TicketMoItem _TM = _AllItemObj[nIndex].GetComponent<TicketMoItem>();
            if(_TM)
            {
                _TM.EnableShowResult();
            }
        }
    }

    public void OpenAll(bool bKeepScore)
    {
        // Touch is turned off first so no card can be pressed during the reveal. Both result types
        // are non-zero, so each unopened card fades in without the actor sound.
        EnableTouch(false);
        foreach(GameObject _Obj in _AllItemObj)
        {
            TicketMoItem _TMIO = _Obj.GetComponent<TicketMoItem>();
            if(!_TMIO || _TMIO.Opened)
            {
                continue;
            }
            _TMIO.ShowResult(bKeepScore ? 2 : 1);
        }
    }

    public int GetOrder(int nIndex)
    {
        // Returns the rank of this slot's points in an ascending sorted copy, with equal points
        // sharing the lowest rank. Score [15, 5, 10, 5] sorts to [5, 5, 10, 15], so slot 0 gets 3
        // and slots 1 and 3 both get 0. Indices out of range give -1.
        if(nIndex < 0 || nIndex >= Score.Count)
        {
            return -1;
        }
        int nPoints = Score[nIndex];
        List<int> x = Score.GetRange(0, Score.Count);
        x.Sort();
        return x.IndexOf(nPoints);
    }
    public void SetScore(int nIndex, int nPoint, int nStage)
    {
        if(nIndex >= 0 && nIndex < _AllItemObj.Count)
        {
            TicketMoItem _TM = _AllItemObj[nIndex].GetComponent<TicketMoItem>();
            if(_TM)
            {
                _TM.SetScore(nPoint);
                // Order is taken from Score before nPoint is written into it below, so it reflects
                // the old value; the array overload recomputes every Order afterwards.
                _TM.Order = GetOrder(nIndex);
            }
        }
        if(nIndex >= 0 && nIndex < Score.Count)
        {
            Score[nIndex] = nPoint;
        }
        if(Wheel)
        {
            // A negative index is not a slot: its value goes to the wheel as the target type.
            if(nIndex >= 0)
            {
                Wheel.SetScore(nIndex, nPoint);
            }
            else
            {
                Wheel.SetTargetType(nPoint);
            }
        }
    }
    public void SetScore(int[] nAllPoint, int nStage)
    {
        for(int i=0; i<nAllPoint.Length; i++)
        {
            SetScore(i, nAllPoint[i], nStage);
        }
        // Writes the list again and then recomputes each card's Order, so the ranks compare the
        // complete new set of points.
        for(int i=0; i<nAllPoint.Length && i<Score.Count; i++)
        {
            Score[i] = nAllPoint[i];
        }
        for(int i=0; i<nAllPoint.Length && i<_AllItemObj.Count; i++)
        {
            TicketMoItem _TM = _AllItemObj[i].GetComponent<TicketMoItem>();
            if(_TM)
            {
                _TM.Order = GetOrder(i);
            }
        }
    }
    public void GenerateScore(int nMode, int nStage, int nSubStage)
    {
        if(nMode == 0)
        {
            // Random.Range with integers excludes the upper bound, so values run from 1 to 99;
            // slot 0 is then forced to -1.
            for(int i=0; i<Score.Count; i++)
            {
                Score[i] = Random.Range(1, 100);
            }
            if(Score.Count > 0)
            {
                Score[0] = -1;
            }
        }
        else if(nStage == 0) // case 1 模式.
        {
            int[,] _nAllPoint = new int[,] {
                {1, 3, 2, 1, 1, 4, 1, 1, 4, 1, 1, 2},
                {1, 2, 4, 2, -1, 1, 4, 1, 3, 1, -1, 2},
                {2, -1, 1, 3, 2, 1, 4, -1, 4, 2, 3, -1},
                {-2, 3, 5, 2, -1, 3, -2, 3, 2, 5, -1, 3},
                {-1, -2, 6, -2, -1, -2, -1, -2, 6, -2, -1, -2},
                {-1, -2, -1, -2, -1, -2, -1, -2, -1, -2, -1, -2},
            };
            // The row is chosen by sub-stage. An index out of range falls back to row 0, and the
            // chosen row is remembered for the next Reset.
            if(nSubStage < 0 || nSubStage >= _nAllPoint.GetLength(0))
            {
                nSubStage = 0;
            }
            _nSubStage = nSubStage;
            for(int i=0; i<_nAllPoint.GetLength(1); i++)
            {
                int p = _nAllPoint[nSubStage, i];
                if(i < Score.Count)
                {
                    // Positive entries are multiplied by 5 and other entries are kept. An entry of
                    // 3 gives score 15 and item type 4, -1 gives score -1 and type 1, and -2 gives
                    // score -2 and type 0.
                    Score[i] = p > 0 ? p * 5 : p;
                }
                if(i < ItemType.Count)
                {
                    ItemType[i] = p <= 0 ? p + 2 : p + 1;
                }
            }
        }
        else // case 3 模式.
        {
            // Only the first three slots are overwritten, with 1, 2 and 3; later slots keep their
            // earlier values.
            int[] _nAllPoint = new int[] {1, 2, 3};
            for(int i=0; i<_nAllPoint.GetLength(0); i++)
            {
                if(i >= Score.Count)
                {
                    break;
                }
                Score[i] = _nAllPoint[i];
            }
        }
    }
    public TicketMoAnimation.AniMode GetMode(int nScore)
    {
        // Non-negative scores give LOOP and -1 gives EXIT; other negatives such as -2 give NORMAL.
        TicketMoAnimation.AniMode _Mode = nScore >= 0 ? TicketMoAnimation.AniMode.LOOP : TicketMoAnimation.AniMode.NORMAL;
        if(nScore == -1)
        {
            _Mode = TicketMoAnimation.AniMode.EXIT;
        }
        return _Mode;
    }
    public void OnWheelStop(int nTarget)
    {
        // Both a wheel and a score animation are required. The stop sequence then runs with
        // animation, and the score animation plays the AllType name for the target's item type,
        // using the mode from GetMode.
        if(!Wheel || !ScoreAnimation)
        {
            return;
        }
        StopWheel();
        int nScore = Wheel.GetScore(nTarget);
        ScoreAnimation.Play(AllType[Wheel.GetItemType(nTarget)], nScore, GetMode(nScore));
        _bScoreEffect = true;
    }
}
