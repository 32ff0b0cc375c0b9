/*
 * Plays a list of TweenParameter entries on this GameObject's transforms, grouping them by
 * sequenceId into sequences that run one after another, while the entries inside one sequence all
 * start together, each offset by its own delay. Init collects the distinct ids and sums each
 * sequence's longest delay plus duration into the group duration. Most play and update methods
 * call Init first, but _isInit stays set, so later edits to the list are only picked up by
 * Init(true). PlayGroup drives a chain of coroutines that hand each entry to Tween after its
 * delay, while UpdateTime and the ranged PlayGroup map a normalised 0..1 time onto the entries
 * instead. GroupCompleted clears the playing flag and raises OnTweenComplete, and TweenInstance is
 * a per-target adapter that reads and writes transform, RectTransform, colour, alpha and layout
 * values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Lorrorio.Tween
{
    [AddComponentMenu("Lorrorio/Tween/Tween Group")]
    public class TweenGroup : MonoBehaviour
    {
        public string Name = "Tween Group";
        /// <summary>
        /// Read once in Start, so changing it after Start has run does not start playback.
        /// </summary>
        public bool PlayOnStart = false;

        /// <summary>
        /// Must be non-null before Init, OnDestroy or any play method other than the generic
        /// PlayGroup runs, because those iterate it without a null check.
        /// </summary>
        public List<TweenParameter> tweenParameter = null;

        /// <summary>
        /// Sum over sequences of each sequence's longest delay plus data duration. For example,
        /// sequence 0 with entries 0.5+1 and 0+2 and sequence 1 with 0.25+0.5 gives 2 + 0.75 = 2.75
        /// seconds.
        /// </summary>
        private float _duration = 0;
        /// <summary>
        /// Set by every play method and cleared only by GroupCompleted, by the end of
        /// PlayGroupForceUpdate and by CancelAll; PlayAndWait polls it.
        /// </summary>
        private bool _isPlaying = false;
        private bool _isInit = false;

        /// <summary>
        /// Raised only from GroupCompleted; the null check there lets it stay unassigned when the
        /// component is built from code.
        /// </summary>
        public UnityEngine.Events.UnityEvent OnTweenComplete = null;

        /// <summary>
        /// Distinct sequence ids in ascending order. PlaySequenceRecursive indexes into it, so Init
        /// must have built it before sequence playback starts.
        /// </summary>
        private List<int> _uniqueSequenceIDs;

        /// <summary>
        /// Data of the first listed entry, or null for an empty list; sequence order is not
        /// considered.
        /// </summary>
        public TweenData MainTweenData
        {
            get
            {
                return tweenParameter.Count > 0 ? tweenParameter[0].data : null;
            }
        }

        /// <summary>
        /// Initialises on first read, so the value is valid even before Start; ControlledPlay reads
        /// it every frame.
        /// </summary>
        public float Duration
        {
            get
            {
                Init();
                return _duration;
            }
        }

        public bool IsPlaying
        {
            get
            {
                return _isPlaying;
            }
        }

        /// <summary>
        /// Init runs before PlayOnStart is checked, so the ids and duration exist when playback
        /// begins.
        /// </summary>
        void Start()
        {
            Init();
            if (PlayOnStart)
            {
                PlayGroup();
            }
        }

        /// <summary>
        /// Rebuilds the id list and the total duration. Without force it runs once per component;
        /// pass true after adding or removing entries or changing their sequence ids, delays or
        /// data durations.
        /// </summary>
        public void Init(bool force = false)
        {
            if (_isInit && !force)
                return;

            _uniqueSequenceIDs = new List<int>();

            foreach (TweenParameter param in tweenParameter)
            {
                // Duplicates are skipped so each sequence appears once; for example, ids 2, 0, 2,
                // 1 become 2, 0, 1 and then sort to 0, 1, 2.
                if (_uniqueSequenceIDs.Contains(param.sequenceId))
                    continue;

                _uniqueSequenceIDs.Add(param.sequenceId);
            }
            // Sequences play in ascending id order, whatever the order the parameters are listed in.
            _uniqueSequenceIDs.Sort();

            // CalculateMaxDuration sums over _uniqueSequenceIDs, so it has to run after the list
            // is built.
            CalculateMaxDuration();
            _isInit = true;
        }

        /// <summary>
        /// Cancels tweens on each entry's target, falling back to this transform; CancelAll also
        /// calls it directly.
        /// </summary>
        private void OnDestroy()
        {
            for (int i = 0; i < tweenParameter.Count; i++)
            {
                // ?? tests the C# reference rather than Unity's overloaded equality, so the
                // separate != null check below is what skips targets that have been destroyed.
                Transform tp = tweenParameter[i].target ?? transform;
                if (tp != null)
                {
                    Tween.Cancel(tp);
                }
            }
        }

        /// <summary>
        /// Changes every entry in place. After CopyGroupValue the entries are shared, so the other
        /// group sees the new target too.
        /// </summary>
        public void OverrideAllTargets(Transform target)
        {
            foreach (TweenParameter param in tweenParameter)
            {
                param.target = target;
            }
        }

        /// <summary>
        /// Reversed is read only by the sequence path of PlayGroup(); UpdateTime, the ranged and
        /// generic PlayGroup overloads and EndTween ignore it.
        /// </summary>
        public void SetReverseAll(bool bReversed)
        {
            foreach (TweenParameter param in tweenParameter)
            {
                param.Reversed = bReversed;
            }
        }

        /// <summary>
        /// Toggles each flag on its own, so entries that differed before still differ afterwards.
        /// </summary>
        public void ReverseAll()
        {
            foreach (TweenParameter param in tweenParameter)
            {
                param.Reversed = !param.Reversed;
            }
        }

        /// <summary>
        /// For each sequence id, takes the largest delay plus data duration among its entries, then
        /// sums those maxima. Both the dictionary and _uniqueSequenceIDs come from the same list in
        /// the same Init call, so every summed id has an entry.
        /// </summary>
        private void CalculateMaxDuration()
        {
            if (tweenParameter != null)
            {
                Dictionary<int, float> maxTimes = new Dictionary<int, float>();
                foreach (TweenParameter param in tweenParameter)
                {
                    float this_duration = param.delay + param.data.duration;
                    float duration_sequence;
                    if (maxTimes.TryGetValue(param.sequenceId, out duration_sequence))
                    {
                        maxTimes[param.sequenceId] = Mathf.Max(duration_sequence, this_duration);
                    }
                    else
                    {
                        maxTimes[param.sequenceId] = this_duration;
                    }
                }
                // Reset before summing so that a forced Init does not add to the previous total.
                _duration = 0;
                foreach (int seqID in _uniqueSequenceIDs)
                {
                    _duration += maxTimes[seqID];
                }
            }
        }

        /// <summary>
        /// Recomputes on demand the same per-sequence maximum that CalculateMaxDuration uses. It
        /// starts from 0, so entries 0.2+0.3 and 0+1 give 1, and an id with no entries gives 0.
        /// </summary>
        private float GetSequenceDuration(int sequence)
        {
            float maxDuration = 0.0f;
            if (tweenParameter != null)
            {
                foreach (TweenParameter param in tweenParameter)
                {
                    if (param.sequenceId == sequence)
                    {
                        float this_duration = param.delay + param.data.duration;
                        if (this_duration > maxDuration)
                        {
                            maxDuration = this_duration;
                        }
                    }
                }
            }
            return maxDuration;
        }

        /// <summary>
        /// new List copies only the references, so both groups then share the same TweenParameter
        /// objects, and retargeting or reversing one group affects the other.
        /// </summary>
        public void CopyGroupValue(TweenGroup groupToCopy)
        {
            tweenParameter = new List<TweenParameter>(groupToCopy.tweenParameter);
            Init();
        }

        /// <summary>
        /// Drives the group by hand each frame instead of through Tween playback. It advances a
        /// clock by Time.deltaTime, divides it by _duration and feeds the result to UpdateTime. It
        /// does not call GroupCompleted, so OnTweenComplete is not raised.
        /// </summary>
        public IEnumerator PlayGroupForceUpdate()
        {
            Init();
            _isPlaying = true;
            float time = 0.0f;
            float normalizedTime = 0.0f;

            // Applying 0 before the first yield sets every entry with a zero delay to its start on
            // the first frame.
            UpdateTime(0.0f);
            yield return null;
            while (time < _duration)
            {
                time += Time.deltaTime;
                // For example, with _duration 2, a clock of 1.5 seconds gives 0.75.
                normalizedTime = time / _duration;
                UpdateTime(normalizedTime);
                yield return null;
            }

            // The last pass inside the loop can go past 1; this final call pins every entry to the
            // group end.
            UpdateTime(1.0f);

            _isPlaying = false;
        }

        /// <summary>
        /// Scrubs the group to time, given as 0..1 of _duration. Each entry starts at
        /// delay/_duration and is stretched by its own share of the duration. With _duration 4,
        /// delay 1, data.duration 2 and time 0.5, the entry starts at 0.25 and gets
        /// (0.5-0.25)/(2/4) = 0.5. Sequence ids do not shift entries here; entries whose start lies
        /// after time are left untouched; and the value passed on is not clamped, so it exceeds 1
        /// once an entry has finished.
        /// </summary>
        public void UpdateTime(float time)
        {
            Init();
            // Apply each parameter :
            foreach (TweenParameter param in tweenParameter)
            {
                Transform t = param.target;
                if (t == null)
                    t = transform;

                TweenData data = param.data;
                // startFromCurrentValue takes precedence over startTarget, and destinationTarget
                // applies in either case; the other play paths use the same rule.
                if (param.startFromCurrentValue)
                {
                    data = Tween.SetStartValue(t, data);
                }
                else if (param.startTarget)
                {
                    data = Tween.SetStartValue(param.startTarget, data);
                }
                if (param.destinationTarget)
                {
                    data = Tween.SetToValue(param.destinationTarget, data);
                }
                // Calculate normalized time
                float effectiveGroupTime = param.delay / _duration;
                if (time >= effectiveGroupTime)
                {
                    float groupTimeToUse = time - effectiveGroupTime;
                    groupTimeToUse /= (param.data.duration / _duration);

                    Tween.UpdateTime(t, data, groupTimeToUse);
                }
            }

        }

        /// <summary>
        /// Coroutine form for yield return. It polls _isPlaying every frame, so it also ends when
        /// EndTween or CancelAll clears the flag.
        /// </summary>
        public IEnumerator PlayAndWait()
        {
            PlayGroup();

            while (_isPlaying)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Same wait for the ranged PlayGroup, whose completion comes from a timer rather than from
        /// the entries finishing.
        /// </summary>
        public IEnumerator PlayAndWait(float startTime, float stopTime, float speed = 1f)
        {
            PlayGroup(startTime, stopTime, speed);

            while (_isPlaying)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Main play function, plays the animation.
        /// </summary>
        public void PlayGroup()
        {
            // Coroutines cannot start on an inactive object, so the group neither plays nor
            // completes, and OnTweenComplete is not raised.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            Init();
            _isPlaying = true;

            // With no entries there is no index 0 to play, so completion is raised at once and
            // listeners waiting on the group still run.
            if (_uniqueSequenceIDs.Count == 0)
            {
                Debug.LogWarning(string.Format("Tween Group on {0} has no defined parameters, skipping...", gameObject.name));
                GroupCompleted();
                return;
            }

            StartCoroutine(PlaySequence());
        }

        // And then the overloads.

        private IEnumerator PlaySequence()
        {
            // Waits for the whole chain of sequences, then raises completion. The chain runs as
            // coroutines on this component, so StopAllCoroutines in CancelAll stops it before
            // GroupCompleted is reached.
            yield return StartCoroutine(PlaySequenceRecursive(0));
            GroupCompleted();
        }

        /// <summary>
        /// Starts every entry of the sequence at sequenceIndex, each in its own delayed coroutine,
        /// waits for that sequence's longest delay plus duration, then recurses into the next
        /// index. With ids [0, 3] and sequence 0 entries 0+1 and 0.5+1, sequence 3 begins after 1.5
        /// seconds. The index is always in range because PlayGroup returns early for an empty id
        /// list.
        /// </summary>
        private IEnumerator PlaySequenceRecursive(int sequenceIndex)
        {
            int sequenceId = _uniqueSequenceIDs[sequenceIndex];
            bool unscaled = false;
            foreach (TweenParameter param in tweenParameter)
            {
                if (param.sequenceId == sequenceId)
                {
                    Transform t = param.target;
                    if (t == null)
                        t = transform;

                    TweenData data = param.data;
                    if (param.startFromCurrentValue)
                    {
                        data = Tween.SetStartValue(t, data);
                    }
                    else if (param.startTarget)
                    {
                        data = Tween.SetStartValue(param.startTarget, data);
                    }
                    if (param.destinationTarget)
                    {
                        data = Tween.SetToValue(param.destinationTarget, data);
                    }
                    // A new ScriptableObject instance is created for each reversed entry on every
                    // play, so the data handed on is a separate object from param.data.
                    if (param.Reversed)
                    {
                        TweenData reversedData = ScriptableObject.CreateInstance<TweenData>();
                        reversedData.CopyValue(data, true);
                        data = reversedData;
                    }

                    StartCoroutine(PlayDelayedSequence(t, data, param.delay));
                    // A single unscaled entry makes the whole sequence wait in real time.
                    unscaled |= data.ignoreTimescale;
                }
            }

            // WaitForSeconds follows the scaled time, so a sequence holding unscaled tweens waits
            // in real time before the next sequence starts.
            if (unscaled)
            {
                float start = Time.realtimeSinceStartup;
                float wait = GetSequenceDuration(sequenceId);
                while (Time.realtimeSinceStartup < start + wait)
                    yield return null;
            }
            else
                yield return new WaitForSeconds(GetSequenceDuration(sequenceId));

            // Each sequence adds one nested coroutine, and the nesting ends after the last id.
            if (sequenceIndex + 1 < _uniqueSequenceIDs.Count)
            {
                yield return StartCoroutine(PlaySequenceRecursive(sequenceIndex + 1));
            }
        }

        /// <summary>
        /// Waits delay seconds, in real time when the data ignores time scale and in scaled time
        /// otherwise, then hands the entry to Tween.PlayTween. A zero or negative delay starts it
        /// in the same frame.
        /// </summary>
        private IEnumerator PlayDelayedSequence(Transform target, TweenData data, float delay)
        {
            if (delay > 0f)
            {
                if (data.ignoreTimescale)
                {
                    float start = Time.realtimeSinceStartup;
                    while (Time.realtimeSinceStartup < start + delay)
                        yield return null;
                }
                else
                {
                    yield return new WaitForSeconds(delay);
                }
            }

            Tween.PlayTween(target, data);
        }

        /// <summary>
        /// Single completion point shared by sequence play, the timed play overloads, EndTween and
        /// CancelAll when callOnComplete is true.
        /// </summary>
        private void GroupCompleted()
        {
            _isPlaying = false;
            if (OnTweenComplete != null)
                OnTweenComplete.Invoke();
        }

        /// <summary>
        /// Starts the tween group at start time, and ends at stop time, at a 'speed' speed. 
        /// </summary>
        /// <param name="startTime">Normalized value of the starting animation time (between 0 and 1)</param>
        /// <param name="stopTime">Normalized value of th animation end time (between 0 and 1)</param>
        /// <param name="speed">Multipler value at which the animation time is increased (eg, if 2, the animation will play at 2x the speed)</param>
        public void PlayGroup(float startTime, float stopTime, float speed = 1.0f)
        {
            // This calls Init before using _duration. For example, playing from 0.2 to 0.8 with a
            // duration of 2 at speed 2 reports completion after 0.6 seconds.
            Init();
            _isPlaying = true;

            // Completion is timed from the requested span and not from the entries, and entry
            // delays are not added to it. Mathf.Abs makes a backward range such as 0.8 to 0.2 take
            // as long as the forward one.
            StartCoroutine(DelayGroupCompleted(Mathf.Abs(stopTime - startTime) * _duration / speed));

            // Apply each parameter :
            foreach (TweenParameter param in tweenParameter)
            {
                Transform t = param.target;
                if (t == null)
                    t = transform;

                TweenData data = param.data;
                if (param.startFromCurrentValue)
                {
                    data = Tween.SetStartValue(t, data);
                }
                else if (param.startTarget)
                {
                    data = Tween.SetStartValue(param.startTarget, data);
                }
                if (param.destinationTarget)
                {
                    data = Tween.SetToValue(param.destinationTarget, data);
                }

                // Controlled play for this parameter
                StartCoroutine(ControlledPlay(t, data, startTime, stopTime, speed, param.delay));
            }
        }

        /// <summary>
        /// Plays each entry without sequencing. Entries without a target drive updater from from to
        /// to with their data through Tween.TweenValue on this transform, and entries with a target
        /// play through Tween.PlayTween. Init is not called here, so the completion timer uses
        /// _duration from an earlier Init.
        /// </summary>
        public void PlayGroup<T>(System.Action<T> updater, T from, T to)
        {
            if (tweenParameter == null)
            {
                return;
            }

            _isPlaying = true;
            StartCoroutine(DelayGroupCompleted(_duration));
            foreach (TweenParameter param in tweenParameter)
            {
                if (param.target == null)
                {
                    Tween.TweenValue(transform, updater, from, to, param.data);
                }
                else
                {
                    Tween.PlayTween(param.target != null ? param.target : transform, param.data);
                }
            }
        }

        /// <summary>
        /// Uses scaled time, so a time scale of 0 holds completion back.
        /// </summary>
        IEnumerator DelayGroupCompleted(float duration)
        {
            yield return new WaitForSeconds(duration);
            GroupCompleted();
        }

        /// <summary>
        /// After the entry's delay, moves time from startTime toward stopTime by speed * deltaTime
        /// / Duration per frame, clamped so it stops exactly on stopTime. With Duration 2, speed 1
        /// and 60 fps, each frame adds about 0.0083, so going from 0 to 1 takes 2 seconds.
        /// Tween.UpdateTime receives this group-normalised value directly, not the per-entry
        /// mapping used by UpdateTime(float).
        /// </summary>
        IEnumerator ControlledPlay(Transform target, TweenData data, float startTime, float stopTime, float speed, float delay)
        {
            // Yielding WaitForSeconds still waits at least one frame, so updates start on a later
            // frame even with zero delay.
            yield return new WaitForSeconds(delay);

            float time = startTime;

            if (startTime < stopTime)
            {
                while (time < stopTime)
                {
                    time += speed * (Time.deltaTime / Duration);
                    time = Mathf.Clamp(time, startTime, stopTime);
                    Tween.UpdateTime(target, data, time);
                    yield return null;
                }
            }
            else
            {
                // The backward branch mirrors the forward one; when startTime equals stopTime
                // neither loop body runs and no update is applied.
                while (time > stopTime)
                {
                    time -= speed * (Time.deltaTime / Duration);
                    time = Mathf.Clamp(time, stopTime, startTime);
                    Tween.UpdateTime(target, data, time);
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Jumps every entry to its end at once. The local positions of the start and destination
        /// targets are written into the entry's own data, which changes that data in place, and
        /// Tween.UpdateTime is called with 1. Running coroutines are not stopped here, and
        /// completion is raised immediately.
        /// </summary>
        public void EndTween()
        {
            // Apply each parameter :
            foreach (TweenParameter param in tweenParameter)
            {
                Transform t = param.target;
                if (t == null)
                    t = transform;

                if (param.startTarget)
                {
                    param.data.FromVector3 = param.startTarget.localPosition;
                }
                if (param.destinationTarget)
                {
                    param.data.ToVector3 = param.destinationTarget.localPosition;
                }
                Tween.UpdateTime(t, param.data, 1f);
            }

            GroupCompleted();
        }

        /// <summary>
        /// Stops this component's coroutines first, so no pending delayed entry or completion timer
        /// fires after cancelling. It then cancels tweens on this transform and, through OnDestroy,
        /// on every entry target. Completion is raised only when callOnComplete is true.
        /// </summary>
        public void CancelAll(bool callOnComplete = false)
        {
            _isPlaying = false;
            StopAllCoroutines();
            Tween.Cancel(transform);
            OnDestroy();

            if (callOnComplete)
                GroupCompleted();
        }
    }

    /// <summary>
    /// Wraps one target transform and gives get/set pairs for each tweened property. UI components
    /// are looked up on first use and cached in fields; a component that was not found is looked up
    /// again on the next call.
    /// </summary>
    public class TweenInstance
    {
        Transform _target;
        UnityEngine.UI.LayoutElement _layout;
        UnityEngine.UI.Image _image;
        UnityEngine.UI.RawImage _rawImage;
        /// <summary>
        /// Child component arrays are captured on the first recursive alpha call. Children added
        /// later are not included, and destroyed ones are skipped by the null checks.
        /// </summary>
        UnityEngine.UI.Image[] _childrenImages;
        UnityEngine.UI.Text[] _childrenTexts;
        UnityEngine.UI.Text _text;
        CanvasGroup _canvasGroup;

        public TweenInstance(Transform target, TweenData tweenData)
        {
            _target = target;
        }

        /// <summary>
        /// The RectTransform accessors require a RectTransform target, because the as cast gives
        /// null for a plain Transform. Vector2 values widen to Vector3 with z set to 0, and the
        /// setters drop z.
        /// </summary>
        public Vector3 GetSizeDelta()
        {
            var rect = _target.transform as RectTransform;
            return rect.sizeDelta;
        }

        public void SetSizeDelta(Vector3 size)
        {
            var rect = _target.transform as RectTransform;
            rect.sizeDelta = size;
        }

        public Vector3 GetAnchoredPosition()
        {
            var rect = _target.transform as RectTransform;
            return rect.anchoredPosition;
        }

        public void SetAnchoredPosition(Vector3 pos)
        {
            var rect = _target.transform as RectTransform;
            rect.anchoredPosition = pos;
        }

        /// <summary>
        /// Reads the colour from the first of Image, RawImage or Text found on the target, in that
        /// order, and otherwise returns white with a warning.
        /// </summary>
        public Color GetColor()
        {
            if (_image == null)
            {
                _image = _target.GetComponent<UnityEngine.UI.Image>();
            }
            if (_image != null)
            {
                return _image.color;
            }
            if (_rawImage == null)
            {
                _rawImage = _target.GetComponent<UnityEngine.UI.RawImage>();
            }
            if (_rawImage != null)
            {
                return _rawImage.color;
            }
            if (_text == null)
            {
                _text = _target.GetComponent<UnityEngine.UI.Text>();
            }
            if (_text != null)
            {
                return _text.color;
            }
            Debug.LogWarning("Trying to tween color on target without UI Image : " + _target.name);
            return Color.white;
        }

        /// <summary>
        /// Unlike GetColor, writes to each Image, Text and RawImage present on the target, and does
        /// nothing when the target is null.
        /// </summary>
        public void SetColor(Color colorValue)
        {
            if (_target != null)
            {
                if (_image == null)
                {
                    _image = _target.GetComponent<UnityEngine.UI.Image>();
                }
                if (_text == null)
                {
                    _text = _target.GetComponent<UnityEngine.UI.Text>();
                }
                if (_rawImage == null)
                {
                    _rawImage = _target.GetComponent<UnityEngine.UI.RawImage>();
                }
                if (_image != null)
                {
                    _image.color = colorValue;
                }
                if (_text != null)
                {
                    _text.color = colorValue;
                }

                if (_rawImage != null)
                {
                    _rawImage.color = colorValue;
                }
            }
        }

        /// <summary>
        /// Reads the Image alpha, otherwise the CanvasGroup alpha, otherwise returns 0 with a
        /// warning.
        /// </summary>
        public float GetAlpha()
        {
            if (_image == null)
            {
                _image = _target.GetComponent<UnityEngine.UI.Image>();
            }
            if (_canvasGroup == null)
            {
                _canvasGroup = _target.GetComponent<CanvasGroup>();
            }

            if (_image != null)
            {
                return _image.color.a;
            }
            else if (_canvasGroup != null)
            {
                return _canvasGroup.alpha;
            }
            Debug.LogWarning("Trying to tween alpha on target without UI Image : " + _target.name);
            return 0.0f;
        }

        /// <summary>
        /// Also sets alpha on every Image and Text returned by GetComponentsInChildren.
        /// </summary>
        public void SetAlphaRecursive(float alphaValue)
        {
            SetAlpha(alphaValue, true);
        }

        public void SetAlpha(float alphaValue)
        {
            SetAlpha(alphaValue, false);
        }

        /// <summary>
        /// Only the alpha channel changes: because Color is a struct, each colour is read, its a
        /// value replaced and the colour written back, which keeps its RGB.
        /// </summary>
        private void SetAlpha(float alphaValue, bool recursive)
        {
            if (_image == null)
            {
                _image = _target.GetComponent<UnityEngine.UI.Image>();
            }
            if (_text == null)
            {
                _text = _target.GetComponent<UnityEngine.UI.Text>();
            }
            if (_canvasGroup == null)
            {
                _canvasGroup = _target.GetComponent<CanvasGroup>();
            }

            if (_image != null)
            {
                Color c = _image.color;
                c.a = alphaValue;
                _image.color = c;
            }
            if (_text != null)
            {
                Color c = _text.color;
                c.a = alphaValue;
                _text.color = c;
            }
            if (_canvasGroup != null)
            {
                _canvasGroup.alpha = alphaValue;
            }
            if (recursive)
            {
                if (_childrenImages == null)
                {
                    _childrenImages = _target.GetComponentsInChildren<UnityEngine.UI.Image>();
                }
                if (_childrenImages != null)
                {
                    foreach (var image in _childrenImages)
                    {
                        if (image != null)
                        {
                            Color c = image.color;
                            c.a = alphaValue;
                            image.color = c;
                        }
                    }
                }
                if (_childrenTexts == null)
                {
                    _childrenTexts = _target.GetComponentsInChildren<UnityEngine.UI.Text>();
                }
                if (_childrenTexts != null)
                {
                    foreach (var text in _childrenTexts)
                    {
                        if (text == null)
                            continue;
                        Color c = text.color;
                        c.a = alphaValue;
                        text.color = c;
                    }
                }
            }
        }

        /// <summary>
        /// All layout accessors share one cached LayoutElement. When it is missing, getters warn
        /// and return 0, and setters only warn.
        /// </summary>
        public float GetLayoutMinHeight()
        {
            if (_layout == null)
            {
                _layout = _target.GetComponent<UnityEngine.UI.LayoutElement>();
            }
            if (_layout != null)
            {
                return _layout.minHeight;
            }
            else
            {
                Debug.LogWarning("Trying to tween preferred height without layout element : " + _target.name);
                return 0.0f;
            }
        }

        public void SetLayoutPreferredHeight(float prefHeight)
        {
            if (_layout == null)
            {
                _layout = _target.GetComponent<UnityEngine.UI.LayoutElement>();
            }
            if (_layout != null)
            {
                _layout.preferredHeight = prefHeight;
            }
            else
            {
                Debug.LogWarning("Trying to tween preferred height without layout element : " + _target.name);
            }
        }

        public float GetLayoutPreferredHeight()
        {
            if (_layout == null)
            {
                _layout = _target.GetComponent<UnityEngine.UI.LayoutElement>();
            }
            if (_layout != null)
            {
                return _layout.preferredHeight;
            }
            else
            {
                Debug.LogWarning("Trying to tween min height without layout element : " + _target.name);
                return 0.0f;
            }
        }

        public void SetLayoutMinHeight(float minHeight)
        {
            if (_layout == null)
            {
                _layout = _target.GetComponent<UnityEngine.UI.LayoutElement>();
            }
            if (_layout != null)
            {
                _layout.minHeight = minHeight;
            }
            else
            {
                Debug.LogWarning("Trying to tween min height without layout element : " + _target.name);
            }
        }

        public float GetLayoutMinWidth()
        {
            if (_layout == null)
            {
                _layout = _target.GetComponent<UnityEngine.UI.LayoutElement>();
            }
            if (_layout != null)
            {
                return _layout.minWidth;
            }
            else
            {
                Debug.LogWarning("Trying to tween preferred Width without layout element : " + _target.name);
                return 0.0f;
            }
        }

        public void SetLayoutMinWidth(float minWidth)
        {
            if (_layout == null)
            {
                _layout = _target.GetComponent<UnityEngine.UI.LayoutElement>();
            }
            if (_layout != null)
            {
                _layout.minWidth = minWidth;
            }
            else
            {
                Debug.LogWarning("Trying to tween min Width without layout element : " + _target.name);
            }
        }

        public Vector3 GetScale()
        {
            return _target.localScale;
        }

        public void SetScale(Vector3 scaleValue)
        {
            _target.localScale = scaleValue;
        }

        public Vector3 GetPosition()
        {
            return _target.position;
        }

        public void SetPosition(Vector3 positionValue)
        {
            _target.position = positionValue;
        }

        /// <summary>
        /// Adds to the current position, so callers must pass per-step deltas rather than absolute
        /// positions.
        /// </summary>
        public void SetPositionAdditive(Vector3 positionValue)
        {
            _target.position += positionValue;
        }

        public Vector3 GetLocalPosition()
        {
            return _target.localPosition;
        }

        public void SetLocalPosition(Vector3 positionValue)
        {
            _target.localPosition = positionValue;
        }

        public void SetLocalPositionAdditive(Vector3 positionValue)
        {
            _target.localPosition += positionValue;
        }

        /// <summary>
        /// Unity reports Euler angles in the 0..360 range, so a rotation tweened to -90 reads back
        /// as 270.
        /// </summary>
        public Vector3 GetLocalRotation()
        {
            return _target.localEulerAngles;
        }

        public void SetLocalRotation(Vector3 valuelocalRotation)
        {
            _target.localEulerAngles = valuelocalRotation;
        }

        /// <summary>
        /// activeSelf ignores the parents, so this can be true while the object is inactive in the
        /// hierarchy.
        /// </summary>
        public bool GetEnabled()
        {
            return _target.gameObject.activeSelf;
        }

        public void SetEnabled(bool enabled)
        {
            if (_target != null)
            {
                _target.gameObject.SetActive(enabled);
            }
        }

        public Vector3 GetAnchorMax()
        {
            var rect = _target.transform as RectTransform;
            return rect.anchorMax;
        }
        /// <summary>
        /// Zeroing both offsets after moving the anchor puts the rect edges exactly on its anchors,
        /// so tweening anchors stretches the rect; any offsets set earlier are discarded.
        /// </summary>
        public void SetAnchorMax(Vector3 vector)
        {
            var rect = _target.transform as RectTransform;
            rect.anchorMax = vector;
            rect.offsetMin = rect.offsetMax = new Vector2(0, 0);
        }

        public Vector3 GetAnchorMin()
        {
            var rect = _target.transform as RectTransform;
            return rect.anchorMin;
        }
        public void SetAnchorMin(Vector3 vector)
        {
            var rect = _target.transform as RectTransform;
            rect.anchorMin = vector;
            rect.offsetMin = rect.offsetMax = new Vector2(0, 0);
        }

        public Vector3 GetOffsetMax()
        {
            var rect = _target.transform as RectTransform;
            return rect.offsetMax;
        }
        /// <summary>
        /// Unlike the anchor setters, this leaves the anchors and the other offset unchanged.
        /// </summary>
        public void SetOffsetMax(Vector3 vector)
        {
            var rect = _target.transform as RectTransform;
            rect.offsetMax = vector;
        }


        public Vector3 GetOffsetMin()
        {
            var rect = _target.transform as RectTransform;
            return rect.offsetMin;
        }
        public void SetOffsetMin(Vector3 vector)
        {
            var rect = _target.transform as RectTransform;
            rect.offsetMin = vector;
        }
    }
}
