/*
 * Animates one value, either from a start vector to an end vector or along a smooth curve through
 * a list of points. Each frame it writes the result into one target: an audio volume, a
 * transform's position, rotation or scale, a sprite or UI color or alpha, or a RectTransform
 * anchored position. An Initialize overload stores the target and action, resets all state, and
 * prepares either the start-to-end difference or a padded Catmull-Rom point list with a length
 * table. Chained setters then add delay, loops, ping-pong, easing and callbacks. Update is fed
 * frame times from outside. It counts down any delay, advances tick, folds overshoot at each end,
 * turns tick into a 0..1 ratio and eases it, applies the value, and fires callbacks. After the
 * last run it calls onFinish, pauses and may clear its references, and a destroyed monitored
 * GameObject disposes it early.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Z.Tools.ZTween
{
    /// <summary>
    /// Every Initialize overload and every setter returns this instance, so a tween is built in one
    /// chained expression. All state lives in instance fields that Initialize rewrites, so the same
    /// object can be set up again for a new animation.
    /// </summary>
    public class ZTween
    {
        //Campos privados relacionados ao ZTween
        private Transform transform;
        /// <summary>
        /// Only the target given to an Initialize overload is set. Update reads just the one that
        /// its actionType names, so the action must match the overload used.
        /// </summary>
        private AudioSource audioSource;
        private SpriteRenderer spriteRenderer;
        private RectTransform rectTransform;
        private Graphic graphic;

        /// <summary>
        /// In path mode these hold 0 and (1,0,0). The eased x is then a 0..1 position along the
        /// path rather than the animated value itself.
        /// </summary>
        private Vector3 valueZTweenFrom;
        private Vector3 valueZTweenTo;
        /// <summary>
        /// Holds the caller's points with one extra control point added before the first and after
        /// the last, because every curve section needs four neighbouring points.
        /// </summary>
        private Vector3[] valuesZTweenFromTo;

        //Campos privados relacionados ao tempo e ao movimento no caminho formado pelos índices do ZTween
        float[] lengthsRatioValues;
        /// <summary>
        /// Each lengthsValues entry is the straight distance between two consecutive samples of the
        /// curve. lengthsRatioValues holds the running sum of those distances divided by the total,
        /// so it rises to 1 at the last sample.
        /// </summary>
        float[] lengthsValues;
        /// <summary>
        /// timeLength is the seconds of one pass. totalLengthValue is the sum of the sampled
        /// distances, used only to build the ratio table.
        /// </summary>
        float totalLengthValue, timeLength = 1f;
        /// <summary>
        /// The value is +1 while moving toward the end value and -1 on a ping-pong's way back. Each
        /// frame tick changes by the frame time times this sign.
        /// </summary>
        int direction = 1;
        /// <summary>
        /// Number of curve sections, one fewer than the number of points the caller gave.
        /// </summary>
        int numSectionsValue;
        /// <summary>
        /// Scratch index of the section that Interpolate used most recently.
        /// </summary>
        int idxValue;


        //Campos privados relacionados ao Auto Dispose
        GameObject goAutoDispose;
        /// <summary>
        /// When isAutoDisposeUseMonitoredGO is set, Update disposes the tween as soon as
        /// goAutoDispose compares equal to null, which Unity's equality also reports for a
        /// destroyed GameObject. _isAutoDispose separately decides whether finishing the last run
        /// disposes it.
        /// </summary>
        bool isAutoDisposeUseMonitoredGO, _isAutoDispose = true;

        //Campos privados de Configuração
        ZTweenEaseType easeType;

        /// <summary>
        /// Chooses which property Update writes. NONE writes nothing, so only the update callbacks
        /// see the value.
        /// </summary>
        ZTweenActionType actionType;

        /// <summary>
        /// Number of runs requested. A value of 0 makes the loop endless, because the loop branches
        /// count down only while the value is above 1.
        /// </summary>
        uint loopTotal;
        bool isUseDelayOnLoop, isUseDelayOnPingPong, isOrientToPath, isIgnoreTimeScale;
        /// <summary>
        /// Delay in seconds before the first run, and optionally before each loop or each ping-pong
        /// turn.
        /// </summary>
        float timeDelayLength;
        //Campos privados de Controle
        uint loopCount;
        /// <summary>
        /// loopCount is the number of runs still to go and starts at loopTotal. _isZTweenFinished
        /// is raised inside Update when tick reaches an end, and lowered again when another run or
        /// leg follows.
        /// </summary>
        bool _isZTweenActive, isHasCallbackUpdate, _isZTweenFinished = true, _isPingPong, _isPause, isUseVector2, isUseVector3, isUseArrayValues;
        //Campos privados relacionados a cálculos
        Vector3 valueDiff, valueZTweenCurrent;
        /// <summary>
        /// tick is the seconds into the current pass, and tickDelay the delay seconds left.
        /// ratioZTween is tick over timeLength before easing, and in path mode the eased path
        /// position afterwards. tickOnFinishLeft is the time that overshot an end, which is taken
        /// off the next delay.
        /// </summary>
        float tick, tickDelay, ratioZTween, usedDeltaTime, tickOnFinishLeft;
        //Campos privados relacionados a callbacks e verificações
        bool isCheckOnFinish, isCheckOnStartPingPong, isCheckOnStartLoop, isCheckOnUpdateFloat, isCheckOnUpdateVector2, isCheckOnUpdateVector3;

        /// <summary>
        /// When an isCheck flag is set, the matching callback runs only while its GameObject
        /// exists. Once that object is destroyed, the moment the callback is due disposes the tween
        /// and ends that Update.
        /// </summary>
        GameObject goOnFinish, goOnStartPingPong, goOnStartLoop, goOnUpdateFloat, goOnUpdateVector2, goOnUpdateVector3;

        Action onFinish;
        /// <summary>
        /// Receives the new direction: -1 when turning back at the end value, and 1 when a round
        /// trip starts over.
        /// </summary>
        Action<int> onStartPingPong;
        /// <summary>
        /// Receives loopCount after it has been lowered, which is the number of runs left, or 0 on
        /// every pass of an endless loop.
        /// </summary>
        Action<uint> onStartLoop;

        /// <summary>
        /// At most one update callback runs per frame: the first non-null one of float, Vector2 and
        /// Vector3, checked in that order. The float callback gets x, the Vector2 callback gets x
        /// and y, and the Vector3 callback gets the whole vector.
        /// </summary>
        Action<float> onUpdateFloat;
        Action<Vector2> onUpdateVector2;
        Action<Vector3> onUpdateVector3;

        //Propriedades        
        public bool isAutoDispose
        {
            get
            {
                // True when finishing disposes the tween or when a monitored GameObject can
                // dispose it. After SetAutoDispose(GameObject) it therefore still reads true, even
                // though that call clears the finish-time flag.
                return _isAutoDispose || isAutoDisposeUseMonitoredGO;
            }
        }
        public bool isZTweenActive
        {
            get
            {
                return _isZTweenActive;
            }
        }
        public bool isZTweenFinished
        {
            get
            {
                // Raised during the frame an end is reached. It stays true after the last run and
                // after Stop, and Dispose lowers it.
                return _isZTweenFinished;
            }
        }
        public bool isPingPong
        {
            get
            {
                return _isPingPong;
            }
        }
        bool isPause
        {
            get
            {
                return _isPause;
            }
        }

        //Inicializadores
        internal ZTween Initialize(Vector3 valueFrom, Vector3 valueTo, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE)
        {
            // With no target there is nothing to watch, so monitoring left over from an earlier
            // setup is turned off. Only the update callbacks receive the value.
            this.goAutoDispose = null;
            isAutoDisposeUseMonitoredGO = false;
            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(valueFrom, valueTo);

            return this;
        }
        /// <summary>
        /// Path form: the tween eases a 0..1 position, and Update turns it into a point on a curve
        /// through values.
        /// </summary>
        internal ZTween Initialize(Vector3[] values, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE)
        {
            this.goAutoDispose = null;
            isAutoDisposeUseMonitoredGO = false;
            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(values);

            return this;
        }
        internal ZTween Initialize(AudioSource audioSource, Vector3 valueFrom, Vector3 valueTo, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE)
        {
            // The target's GameObject becomes the monitored object, so destroying it disposes the
            // tween on the next Update. A null target leaves the monitoring fields as they were.
            if (audioSource != null)
            {
                this.audioSource = audioSource;

                this.goAutoDispose = audioSource.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(valueFrom, valueTo);

            return this;
        }
        internal ZTween Initialize(AudioSource audioSource, Vector3[] values, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE)
        {
            if (audioSource != null)
            {
                this.audioSource = audioSource;

                this.goAutoDispose = audioSource.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(values);

            return this;
        }
        /// <summary>
        /// Transform target, read by the position, local position, rotation, local rotation and
        /// local scale actions.
        /// </summary>
        internal ZTween Initialize(Transform transform, Vector3 valueFrom, Vector3 valueTo, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE)
        {
            if (transform != null)
            {
                this.transform = transform;

                this.goAutoDispose = transform.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(valueFrom, valueTo);

            return this;
        }

        /// <summary>
        /// Path over a Transform. Only the two position actions can orient the transform toward the
        /// direction of travel.
        /// </summary>
        internal ZTween Initialize(Transform transform, Vector3[] values, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE)
        {
            if (transform != null)
            {
                this.transform = transform;

                this.goAutoDispose = transform.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(values);

            return this;
        }

        /// <summary>
        /// SpriteRenderer target for COLOR_SPRITE and ALPHA_SPRITE.
        /// </summary>
        internal ZTween Initialize(SpriteRenderer spriteRenderer, Vector3 valueFrom, Vector3 valueTo, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE)
        {
            if (spriteRenderer != null)
            {
                this.spriteRenderer = spriteRenderer;

                this.goAutoDispose = spriteRenderer.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(valueFrom, valueTo);

            return this;
        }

        internal ZTween Initialize(SpriteRenderer spriteRenderer, Vector3[] values, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE)
        {
            if (spriteRenderer != null)
            {
                this.spriteRenderer = spriteRenderer;

                this.goAutoDispose = spriteRenderer.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(values);

            return this;
        }

        /// <summary>
        /// RectTransform target for the two anchored position actions. Orient-to-path rotates it
        /// about z only.
        /// </summary>
        internal ZTween Initialize(RectTransform rectTransform, Vector3 valueFrom, Vector3 valueTo, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE)
        {
            if (rectTransform != null)
            {
                this.rectTransform = rectTransform;

                this.goAutoDispose = rectTransform.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(valueFrom, valueTo);

            return this;
        }

        internal ZTween Initialize(RectTransform rectTransform, Vector3[] values, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE)
        {
            if (rectTransform != null)
            {
                this.rectTransform = rectTransform;

                this.goAutoDispose = rectTransform.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(values);

            return this;
        }

        /// <summary>
        /// UI Graphic target for COLOR_UI and ALPHA_UI.
        /// </summary>
        internal ZTween Initialize(Graphic graphic, Vector3 valueFrom, Vector3 valueTo, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE)
        {
            if (graphic != null)
            {
                this.graphic = graphic;

                this.goAutoDispose = graphic.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(valueFrom, valueTo);

            return this;
        }

        internal ZTween Initialize(Graphic graphic, Vector3[] values, float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE)
        {
            if (graphic != null)
            {
                this.graphic = graphic;

                this.goAutoDispose = graphic.gameObject;
                isAutoDisposeUseMonitoredGO = true;
            }

            InitializeZTweenProperties(timeLength, isUseVector2, isUseVector3, actionType);
            InitializeZTweenValues(values);

            return this;
        }

        void InitializeZTweenValues(Vector3 valueFrom, Vector3 valueTo)
        {
            isUseArrayValues = false;

            // Rotation actions get their end angles unwrapped first. Other actions use both values
            // unchanged.
            if (actionType == ZTweenActionType.TRANSFORM_ROTATION || actionType == ZTweenActionType.TRANSFORM_ROTATION_LOCAL)
            {
                this.valueZTweenFrom = valueFrom;
                // Each axis in use moves the end angle by a multiple of 360 to the angle nearest
                // the start. For example, 350 to 10 becomes 350 to 370, a turn of 20 degrees
                // instead of 340 degrees backward. Axes not in use become 0.
                this.valueZTweenTo = new Vector3(GetClosestRotation(valueFrom.x, valueTo.x), isUseVector2 || isUseVector3 ? GetClosestRotation(valueFrom.y, valueTo.y) : 0f, isUseVector3 ? GetClosestRotation(valueFrom.z, valueTo.z) : 0f);
                this.valueDiff = this.valueZTweenTo - valueFrom;
            }
            else
            {
                this.valueZTweenFrom = valueFrom;
                this.valueZTweenTo = valueTo;
                // The eases that take a difference read valueDiff; the others read valueZTweenTo.
                this.valueDiff = valueTo - valueFrom;
            }
        }

        void InitializeZTweenValues(Vector3[] values)
        {
            isUseArrayValues = true;

            // Fixed at 0 to (1,0,0), so the ease produces only a path position in x. Any y or z
            // computed from it is 0.
            this.valueZTweenFrom = Vector3.zero;
            this.valueZTweenTo = new Vector3(1, 0f, 0f);
            this.valueDiff = valueZTweenTo - valueZTweenFrom;

            if (actionType == ZTweenActionType.TRANSFORM_ROTATION || actionType == ZTweenActionType.TRANSFORM_ROTATION_LOCAL)
            {
                // Each point is unwrapped against the point before it, which is already unwrapped,
                // so a chain of angles keeps turning the short way. The results are written back
                // into the caller's array.
                for (int i = 1; i < values.Length; i++)
                {
                    values[i] = new Vector3(GetClosestRotation(values[i - 1].x, values[i].x), isUseVector2 || isUseVector3 ? GetClosestRotation(values[i - 1].y, values[i].y) : 0f, isUseVector3 ? GetClosestRotation(values[i - 1].z, values[i].z) : 0f);
                }
            }

            // Copies the points into indices 1..n, leaving index 0 and index n+1 for the extra
            // control points.
            valuesZTweenFromTo = new Vector3[values.Length + 2];
            Array.Copy(values, 0, valuesZTweenFromTo, 1, values.Length);

            // When the first and last points are equal, the path is treated as closed. The control
            // point before the start is the point before the end, and the one after the end is the
            // second point, so the curve runs smoothly through the join. For example, A,B,C,A is
            // padded to C,A,B,C,A,B.
            if (valuesZTweenFromTo[1] == valuesZTweenFromTo[valuesZTweenFromTo.Length - 2])
            {
                valuesZTweenFromTo[0] = valuesZTweenFromTo[valuesZTweenFromTo.Length - 3];
                valuesZTweenFromTo[valuesZTweenFromTo.Length - 1] = valuesZTweenFromTo[2];
            }
            else
            {
                // On an open path, each extra control point mirrors the neighbouring point through
                // the end point. For example, points (0,0),(2,0) get a control point at (-2,0)
                // before the start.
                valuesZTweenFromTo[0] = valuesZTweenFromTo[1] + (valuesZTweenFromTo[1] - valuesZTweenFromTo[2]);
                valuesZTweenFromTo[valuesZTweenFromTo.Length - 1] = valuesZTweenFromTo[valuesZTweenFromTo.Length - 2] + (valuesZTweenFromTo[valuesZTweenFromTo.Length - 2] - valuesZTweenFromTo[valuesZTweenFromTo.Length - 3]);
            }

            // The curve is sampled at 20 evenly spaced fractions to measure its length.
            int resolutionValue = 20;
            // The padded length is n+2, so subtracting 3 gives n-1 sections for n points.
            numSectionsValue = valuesZTweenFromTo.Length - 3;
            lengthsRatioValues = new float[resolutionValue];
            lengthsValues = new float[resolutionValue];

            Vector3 prevPt = Interpolate(0);

            totalLengthValue = 0;

            // Samples the fractions 0, 0.05, ..., 0.95. Entry 0 stays 0, and each later entry is
            // the straight distance from the previous sample.
            for (int i = 0; i < resolutionValue; i++)
            {
                float fract = i * 1f / resolutionValue;
                Vector3 pt = Interpolate(fract);

                if (i >= 1)
                {
                    lengthsValues[i] = (pt - prevPt).magnitude;
                }

                totalLengthValue += lengthsValues[i];

                prevPt = pt;
            }

            // Every entry is divided by the same total, so the running sum reaches 1 at the last
            // entry.
            float lengthRatioSum = 0;

            for (int i = 0; i < lengthsValues.Length; i++)
            {
                idxValue = 0;

                lengthRatioSum += lengthsValues[i] / totalLengthValue;
                lengthsRatioValues[i] = lengthRatioSum;
            }
        }

        /// <summary>
        /// Resets timing, loop, easing and callback state so a pooled instance starts fresh. It
        /// must run before the value setup, which reads actionType and the vector flags.
        /// </summary>
        void InitializeZTweenProperties(float timeLength, bool isUseVector2, bool isUseVector3, ZTweenActionType actionType = ZTweenActionType.NONE)
        {
            // _isZTweenActive is set here and cleared only by Dispose.
            _isZTweenActive = true;
            _isZTweenFinished = false;

            this.timeLength = timeLength;
            isIgnoreTimeScale = false;

            this.isUseVector2 = isUseVector2;
            this.isUseVector3 = isUseVector3;
            this.actionType = actionType;

            this.timeDelayLength = 0f;
            this.isUseDelayOnLoop = false;
            this.isUseDelayOnPingPong = false;
            this.isOrientToPath = false;
            // A new tween waits for Play, which auto-play calls at once.
            _isPause = true;

            tick = 0f;
            tickDelay = 0f;
            direction = 1;
            ratioZTween = 0f;

            // One run by default, with the counter starting full.
            loopTotal = 1;
            loopCount = 1;
            isHasCallbackUpdate = false;
            // Auto dispose is on by default. SetAutoDispose(false) or SetAutoDispose(GameObject)
            // turns it off.
            this._isAutoDispose = true;
            this._isPingPong = false;
            this.easeType = ZTweenEaseType.LINEAR;

            // The check flags and their GameObjects are cleared along with the callbacks, so a
            // reused instance keeps none of the callbacks from an earlier setup.
            this.isCheckOnFinish = false;
            this.isCheckOnStartPingPong = false;
            this.isCheckOnStartLoop = false;
            this.isCheckOnUpdateFloat = false;
            this.isCheckOnUpdateVector2 = false;
            this.isCheckOnUpdateVector3 = false;

            if (goOnFinish != null)
            {
                goOnFinish = null;
            }

            if (goOnStartPingPong != null)
            {
                goOnStartPingPong = null;
            }

            if (goOnStartLoop != null)
            {
                goOnStartLoop = null;
            }

            if (goOnUpdateFloat != null)
            {
                goOnUpdateFloat = null;
            }

            if (goOnUpdateVector2 != null)
            {
                goOnUpdateVector2 = null;
            }

            if (goOnUpdateVector3 != null)
            {
                goOnUpdateVector3 = null;
            }

            if (onFinish != null)
            {
                onFinish = null;
            }

            if (onStartPingPong != null)
            {
                onStartPingPong = null;
            }

            if (onStartLoop != null)
            {
                onStartLoop = null;
            }

            if (onUpdateFloat != null)
            {
                onUpdateFloat = null;
            }

            if (onUpdateVector2 != null)
            {
                onUpdateVector2 = null;
            }

            if (onUpdateVector3 != null)
            {
                onUpdateVector3 = null;
            }
        }

        /// <summary>
        /// Clears the targets and callbacks and marks the tween inactive and not finished. Pause
        /// state, timing fields and goAutoDispose are left as they are; the next Initialize resets
        /// or replaces them.
        /// </summary>
        public void Dispose()
        {
            if (_isZTweenActive)
            {
                _isZTweenActive = false;
            }

            _isZTweenFinished = false;

            if (transform != null)
            {
                transform = null;
            }

            if (audioSource != null)
            {
                audioSource = null;
            }

            if (spriteRenderer != null)
            {
                spriteRenderer = null;
            }

            if (rectTransform != null)
            {
                rectTransform = null;
            }

            if (graphic != null)
            {
                graphic = null;
            }

            if (onFinish != null)
            {
                onFinish = null;
            }

            if (onStartPingPong != null)
            {
                onStartPingPong = null;
            }

            if (onStartLoop != null)
            {
                onStartLoop = null;
            }

            if (onUpdateFloat != null)
            {
                onUpdateFloat = null;
            }

            if (onUpdateVector2 != null)
            {
                onUpdateVector2 = null;
            }

            if (onUpdateVector3 != null)
            {
                onUpdateVector3 = null;
            }
        }


        //Métodos públicos para configurações:
        public ZTween SetAutoDispose(GameObject monitoredGameObject)
        {
            // Watches the given object instead of the target's and turns off disposal on finish.
            // Destroying that object still disposes the tween.
            this.goAutoDispose = monitoredGameObject;
            isAutoDisposeUseMonitoredGO = true;
            _isAutoDispose = false;
            return this;
        }
        public ZTween SetAutoDispose(bool isAutoDispose)
        {
            // Affects only disposal when the last run ends. A monitored GameObject still disposes
            // the tween when it is destroyed.
            this._isAutoDispose = isAutoDispose;
            return this;
        }

        public ZTween SetLoopCount(uint loopTimes)
        {
            // Both fields are set, so Play, Stop and Restart rewind to this count. A value of 1
            // gives a single run, and 0 gives an endless loop.
            this.loopCount = loopTimes;
            this.loopTotal = loopTimes;
            return this;
        }
        public ZTween SetDelay(float delay)
        {
            // Also sets the running countdown, so a delay set before the tween starts applies to
            // the first run. Play and Stop reload the countdown from timeDelayLength.
            this.timeDelayLength = delay;
            this.tickDelay = delay;
            return this;
        }
        public ZTween SetUseDelayOnLoop(bool isUseDelayOnLoop)
        {
            // When on, each new run waits the delay minus the time that overshot the end of the
            // previous run. In ping-pong this applies at the start of each round trip.
            this.isUseDelayOnLoop = isUseDelayOnLoop;
            return this;
        }

        public ZTween SetUseDelayOnPingPong(bool isUseDelayOnPingPong)
        {
            // When on, the turn at the end value waits the full delay before the tween moves back.
            this.isUseDelayOnPingPong = isUseDelayOnPingPong;
            return this;
        }

        public ZTween SetOrientToPath(bool isOrientToPath)
        {
            // Only path tweens with one of the position actions turn to face the direction of
            // travel.
            this.isOrientToPath = isOrientToPath;
            return this;
        }
        public ZTween SetIgnoreTimeScale(bool isIgnoreTimeScale)
        {
            // Makes Update use the unscaled frame time it is given, so the time scale does not
            // change the tween's speed.
            this.isIgnoreTimeScale = isIgnoreTimeScale;
            return this;
        }
        public ZTween SetPingPong(bool isPingPong)
        {
            // With ping-pong, one run goes there and back, so loopCount counts round trips.
            this._isPingPong = isPingPong;
            return this;
        }
        public ZTween SetEaseType(ZTweenEaseType easeType)
        {
            this.easeType = easeType;
            return this;
        }

        public ZTween SetOnFinish(Action onFinish)
        {
            this.onFinish = onFinish;
            return this;
        }
        public ZTween SetOnFinish(Action onFinish, GameObject checkedGameObject)
        {
            // Without a checked GameObject, onFinish is called whenever it is due.
            this.onFinish = onFinish;
            this.goOnFinish = checkedGameObject;
            this.isCheckOnFinish = true;
            return this;
        }
        public ZTween OnStartPingPong(Action<int> onStartPingPong)
        {
            this.onStartPingPong = onStartPingPong;
            return this;
        }
        public ZTween OnStartPingPong(Action<int> onStartPingPong, GameObject checkedGameObject)
        {
            this.onStartPingPong = onStartPingPong;
            this.goOnStartPingPong = checkedGameObject;
            this.isCheckOnStartPingPong = true;
            return this;
        }
        public ZTween OnStartLoop(Action<uint> onStartLoop)
        {
            this.onStartLoop = onStartLoop;
            return this;
        }
        public ZTween OnStartLoop(Action<uint> onStartLoop, GameObject checkedGameObject)
        {
            this.onStartLoop = onStartLoop;
            this.goOnStartLoop = checkedGameObject;
            this.isCheckOnStartLoop = true;
            return this;
        }
        public ZTween SetOnUpdateFloat(Action<float> onUpdateFloat)
        {
            // The flag stays set even if null is passed; Update still tests each delegate for
            // null.
            this.isHasCallbackUpdate = true;
            this.onUpdateFloat = onUpdateFloat;
            return this;
        }
        public ZTween SetOnUpdateFloat(Action<float> onUpdateFloat, GameObject checkedGameObject)
        {
            this.isHasCallbackUpdate = true;
            this.onUpdateFloat = onUpdateFloat;
            this.goOnUpdateFloat = checkedGameObject;
            this.isCheckOnUpdateFloat = true;
            return this;
        }
        public ZTween SetOnUpdateVector2(Action<Vector2> onUpdateVector2)
        {
            this.isHasCallbackUpdate = true;
            this.onUpdateVector2 = onUpdateVector2;
            return this;
        }
        public ZTween SetOnUpdateVector2(Action<Vector2> onUpdateVector2, GameObject checkedGameObject)
        {
            this.isHasCallbackUpdate = true;
            this.onUpdateVector2 = onUpdateVector2;
            this.goOnUpdateVector2 = checkedGameObject;
            this.isCheckOnUpdateVector2 = true;
            return this;
        }
        public ZTween SetOnUpdateVector3(Action<Vector3> onUpdateVector3)
        {
            this.isHasCallbackUpdate = true;
            this.onUpdateVector3 = onUpdateVector3;
            return this;
        }
        public ZTween SetOnUpdateVector3(Action<Vector3> onUpdateVector3, GameObject checkedGameObject)
        {
            this.isHasCallbackUpdate = true;
            this.onUpdateVector3 = onUpdateVector3;
            this.goOnUpdateVector3 = checkedGameObject;
            this.isCheckOnUpdateVector3 = true;
            return this;
        }

        //Métodos públicos para iniciar ou controlar o ZTween
        public ZTween Pause()
        {
            // Update returns before touching time, so tick and the delay countdown stay frozen.
            _isPause = true;
            return this;
        }

        public ZTween Resume()
        {
            // Continues from the current tick without resetting the counters or the delay.
            _isPause = false;
            return this;
        }

        public ZTween Stop()
        {
            // Rewinds to the first run and reloads the delay, but stays paused and marked
            // finished. No value is written and onFinish is not called.
            loopCount = loopTotal;
            tick = 0f;
            direction = 1;
            tickDelay = timeDelayLength;

            _isPause = true;
            _isZTweenFinished = true;

            return this;
        }

        public ZTween Play()
        {
            // Rewinds the same way as Stop and then unpauses. The value is back at the start on
            // the first Update after any delay.
            loopCount = loopTotal;
            tick = 0f;
            direction = 1;
            tickDelay = timeDelayLength;

            _isPause = false;
            _isZTweenFinished = false;

            return this;
        }

        public ZTween Restart(bool isDelayIncluded = true)
        {
            // With isDelayIncluded false, the delay countdown keeps whatever it holds. Once a
            // delay has run out that is 0 or below, so the run restarts at once.
            loopCount = loopTotal;
            tick = 0f;
            direction = 1;

            if (isDelayIncluded)
            {
                tickDelay = timeDelayLength;
            }

            _isPause = false;
            _isZTweenFinished = false;

            return this;
        }


        //Métodos internos que atualizam as propriedades ao longo do tempo:
        internal void Update(float deltaTime, float unscaledDeltaTime)
        {
            // The monitored-object check runs before the pause check, so a paused tween is still
            // disposed when its object is destroyed.
            if (isAutoDisposeUseMonitoredGO && goAutoDispose == null)
            {
                Dispose();
                return;
            }

            if (_isPause == true)
            {
                return;
            }

            if (isIgnoreTimeScale)
            {
                usedDeltaTime = unscaledDeltaTime;
            }
            else
            {
                usedDeltaTime = deltaTime;
            }

            // Time moves forward only once the delay has fully counted down; the delay branch is
            // at the bottom of the method.
            if (tickDelay <= 0f)
            {
                // Example: timeLength 1, tick 0.98 and a frame of 0.05 give 1.03, which the branch
                // below folds back.
                tick += usedDeltaTime * direction;

                if (tick >= timeLength && direction > 0)
                {
                    _isZTweenFinished = true;

                    if (_isPingPong)
                    {
                        if (isUseDelayOnPingPong == true)
                        {
                            // With a ping-pong delay, tick stops exactly at the end. The end value
                            // is written this frame, and the backward leg waits for the delay set
                            // further down.
                            tick = timeLength;
                            tickOnFinishLeft = timeLength - (tick - timeLength);
                        }
                        else
                        {
                            // Without a delay, the overshoot is reflected: 1.03 becomes 0.97, so
                            // no time is lost at the turn.
                            tick = timeLength - (tick - timeLength);
                        }
                    }
                    else if (loopCount > 1 || loopCount == 0)
                    {
                        // With a loop delay, tick rests at the end and the overshoot (0.03 in the
                        // example) is kept to shorten the next delay.
                        if (isUseDelayOnLoop == true)
                        {
                            tickOnFinishLeft = tick - timeLength;
                            tick = timeLength;
                        }
                        else
                        {
                            // Otherwise the overshoot carries into the next run: 1.03 becomes
                            // 0.03.
                            tick = tick - timeLength;
                        }
                    }
                    else
                    {
                        // Last run: tick is clamped so the exact end value is written before the
                        // finish handling below.
                        tick = timeLength;
                    }
                }
                else if (tick <= 0f && direction < 0)
                {
                    // Only a ping-pong's backward leg moves with a negative direction, so this
                    // branch runs at the start value on the way back.
                    _isZTweenFinished = true;

                    if (_isPingPong)
                    {
                        // On the last loop tick is clamped to 0 and not folded back, so the start
                        // value is written exactly; the finish step below then pauses the tween.
                        if (loopCount > 1 || loopCount == 0)
                        {
                            if (isUseDelayOnPingPong == true || isUseDelayOnLoop == true)
                            {
                                tickOnFinishLeft = -tick;
                                tick = 0f;
                            }
                            else
                            {
                                // The reflection mirrors the forward case: -0.02 becomes 0.02 for
                                // the next forward leg.
                                tick = -tick;
                            }
                        }
                        else
                        {
                            tick = 0f;
                        }
                    }
                    else
                    {
                        tick = 0f;
                    }
                }

                // A timeLength of 0 has no time to divide: it jumps to the end going forward and to
                // the start on a ping-pong's way back.
                ratioZTween = timeLength > 0f ? tick / timeLength : (direction > 0 ? 1f : 0f);


                // Example with LINEAR, from 0 to 10, tick 0.25 and timeLength 1: the ratio is 0.25
                // and the value 2.5. Every ease works per axis. y is computed only when
                // isUseVector2 or isUseVector3 is set, z only when isUseVector3 is set, and the
                // others are 0.
                switch (easeType)
                {
                    case ZTweenEaseType.LINEAR:
                    // Any ease type not listed here falls back to linear.
                    default:
                        valueZTweenCurrent = valueZTweenFrom + valueDiff * ratioZTween;
                        break;
                    case ZTweenEaseType.EASE_IN_QUAD:
                        // Only the LINEAR, QUAD, SHAKE and PUNCH curves take a difference; the rest
                        // take the end value and subtract the start inside.
                        valueZTweenCurrent = new Vector3(CalculateEaseInQuad(valueZTweenFrom.x, valueDiff.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInQuad(valueZTweenFrom.y, valueDiff.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInQuad(valueZTweenFrom.z, valueDiff.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_OUT_QUAD:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutQuad(valueZTweenFrom.x, valueDiff.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseOutQuad(valueZTweenFrom.y, valueDiff.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseOutQuad(valueZTweenFrom.z, valueDiff.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_OUT_QUAD:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutQuad(valueZTweenFrom.x, valueDiff.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInOutQuad(valueZTweenFrom.y, valueDiff.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInOutQuad(valueZTweenFrom.z, valueDiff.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_CUBIC:
                        valueZTweenCurrent = new Vector3(CalculateEaseInCubic(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInCubic(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInCubic(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_OUT_CUBIC:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutCubic(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseOutCubic(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseOutCubic(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_OUT_CUBIC:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutCubic(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInOutCubic(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInOutCubic(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_QUART:
                        valueZTweenCurrent = new Vector3(CalculateEaseInQuart(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInQuart(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInQuart(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_OUT_QUART:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutQuart(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseOutQuart(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseOutQuart(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_OUT_QUART:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutQuart(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInOutQuart(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInOutQuart(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_QUINT:
                        valueZTweenCurrent = new Vector3(CalculateEaseInQuint(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInQuint(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInQuint(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_OUT_QUINT:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutQuint(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseOutQuint(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseOutQuint(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_OUT_QUINT:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutQuint(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInOutQuint(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInOutQuint(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_SINE:
                        valueZTweenCurrent = new Vector3(CalculateEaseInSine(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInSine(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInSine(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_OUT_SINE:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutSine(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseOutSine(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseOutSine(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_OUT_SINE:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutSine(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInOutSine(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInOutSine(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_EXPO:
                        valueZTweenCurrent = new Vector3(CalculateEaseInExpo(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInExpo(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInExpo(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_OUT_EXPO:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutExpo(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseOutExpo(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseOutExpo(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_OUT_EXPO:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutExpo(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInOutExpo(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInOutExpo(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_CIRC:
                        valueZTweenCurrent = new Vector3(CalculateEaseInCirc(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInCirc(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInCirc(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_OUT_CIRC:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutCirc(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseOutCirc(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseOutCirc(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_OUT_CIRC:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutCirc(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInOutCirc(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInOutCirc(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_BOUNCE:
                        valueZTweenCurrent = new Vector3(CalculateEaseInBounce(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInBounce(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInBounce(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_OUT_BOUNCE:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutBounce(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseOutBounce(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseOutBounce(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_OUT_BOUNCE:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutBounce(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInOutBounce(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInOutBounce(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_BACK:
                        valueZTweenCurrent = new Vector3(CalculateEaseInBack(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInBack(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInBack(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_OUT_BACK:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutBack(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseOutBack(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseOutBack(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_OUT_BACK:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutBack(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInOutBack(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInOutBack(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_ELASTIC:
                        valueZTweenCurrent = new Vector3(CalculateEaseInElastic(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInElastic(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInElastic(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_OUT_ELASTIC:
                        valueZTweenCurrent = new Vector3(CalculateEaseOutElastic(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseOutElastic(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseOutElastic(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_IN_OUT_ELASTIC:
                        valueZTweenCurrent = new Vector3(CalculateEaseInOutElastic(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseInOutElastic(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseInOutElastic(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.EASE_SPRING:
                        valueZTweenCurrent = new Vector3(CalculateEaseSpring(valueZTweenFrom.x, valueZTweenTo.x, ratioZTween), isUseVector2 || isUseVector3 ? CalculateEaseSpring(valueZTweenFrom.y, valueZTweenTo.y, ratioZTween) : 0f, isUseVector3 ? CalculateEaseSpring(valueZTweenFrom.z, valueZTweenTo.z, ratioZTween) : 0f);
                        break;
                    case ZTweenEaseType.SHAKE:
                        // SHAKE and PUNCH scale the curve by the change valueDiff and add it to the
                        // start, so the value swings toward the target and ends where it began.
                        valueZTweenCurrent = new Vector3(CalculateTweenOnAnimationCurve(valueZTweenFrom.x, valueDiff.x, ratioZTween, shakeAnimationCurve), isUseVector2 || isUseVector3 ? CalculateTweenOnAnimationCurve(valueZTweenFrom.y, valueDiff.y, ratioZTween, shakeAnimationCurve) : 0f, isUseVector3 ? CalculateTweenOnAnimationCurve(valueZTweenFrom.z, valueDiff.z, ratioZTween, shakeAnimationCurve) : 0f);
                        break;
                    case ZTweenEaseType.PUNCH:
                        valueZTweenCurrent = new Vector3(CalculateTweenOnAnimationCurve(valueZTweenFrom.x, valueDiff.x, ratioZTween, punchAnimationCurve), isUseVector2 || isUseVector3 ? CalculateTweenOnAnimationCurve(valueZTweenFrom.y, valueDiff.y, ratioZTween, punchAnimationCurve) : 0f, isUseVector3 ? CalculateTweenOnAnimationCurve(valueZTweenFrom.z, valueDiff.z, ratioZTween, punchAnimationCurve) : 0f);
                        break;
                }

                // In path mode the eased x is the path position, and it is replaced by the curve
                // point at that position. ratioZTween now holds that eased position, which the
                // orient-to-path code reads.
                if (isUseArrayValues)
                {
                    ratioZTween = valueZTweenCurrent.x;
                    valueZTweenCurrent = GetPoint(ratioZTween);
                }

                if (actionType == ZTweenActionType.AUDIO_VOLUME)
                {
                    // Volume uses x alone.
                    audioSource.volume = valueZTweenCurrent.x;
                }
                else if (actionType == ZTweenActionType.TRANSFORM_POSITION)
                {
                    transform.position = valueZTweenCurrent;

                    // Orientation looks a little ahead on the path, which only a path tween has; near
                    // the end there is no point ahead, so facing is left unchanged.
                    if (isOrientToPath && isUseArrayValues && ratioZTween < 0.999f)
                    {
                        transform.LookAt(GetPoint(ratioZTween + 0.001f), Vector3.up);
                    }
                }
                else if (actionType == ZTweenActionType.TRANSFORM_POSITION_LOCAL)
                {
                    transform.localPosition = valueZTweenCurrent;

                    if (isOrientToPath && isUseArrayValues && ratioZTween < 0.999f)
                    {
                        if (transform.parent != null)
                        {
                            // Path points are in the parent's space here, but LookAt takes a world
                            // position, so the point ahead is first converted through the parent.
                            transform.LookAt(transform.parent.TransformPoint(GetPoint(ratioZTween + 0.001f)), Vector3.up);
                        }
                        else
                        {
                            transform.LookAt(GetPoint(ratioZTween + 0.001f), Vector3.up);
                        }
                      
                    }
                }
                else if (actionType == ZTweenActionType.TRANSFORM_ROTATION)
                {
                    // Unwrapped angles such as 370 are passed on as they are.
                    transform.eulerAngles = valueZTweenCurrent;
                }
                else if (actionType == ZTweenActionType.TRANSFORM_ROTATION_LOCAL)
                {
                    transform.localEulerAngles = valueZTweenCurrent;
                }
                else if (actionType == ZTweenActionType.TRANSFORM_SCALE_LOCAL)
                {
                    transform.localScale = valueZTweenCurrent;
                }
                else if (actionType == ZTweenActionType.COLOR_SPRITE)
                {
                    // Keeps the sprite's current alpha. x, y and z are red, green and blue, so all
                    // three channels move only when isUseVector3 is set.
                    spriteRenderer.color = new Color(valueZTweenCurrent.x, valueZTweenCurrent.y, valueZTweenCurrent.z, spriteRenderer.color.a);
                }
                else if (actionType == ZTweenActionType.ALPHA_SPRITE)
                {
                    // Alpha uses x alone and keeps the current red, green and blue.
                    spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, valueZTweenCurrent.x);
                }
                else if (actionType == ZTweenActionType.TRANSFORM_ANCHORED_POSITION)
                {
                    // z is dropped for a two-dimensional anchored position.
                    rectTransform.anchoredPosition = new Vector2(valueZTweenCurrent.x, valueZTweenCurrent.y);


                    if (isOrientToPath && isUseArrayValues && ratioZTween < 0.999f)
                    {
                        // Direction to the point just ahead, in anchored space. Atan2 turns it
                        // into a z angle in degrees; for example, a step straight up, (0,1), gives
                        // 90.
                        Vector3 diff = GetPoint(ratioZTween + 0.001f) - new Vector3(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y, 0f);
                        float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                        rectTransform.eulerAngles = new Vector3(0f, 0f, angle);
                    }

                }
                else if (actionType == ZTweenActionType.TRANSFORM_ANCHORED_POSITION_3D)
                {
                    rectTransform.anchoredPosition3D = valueZTweenCurrent;

                    if (isOrientToPath && isUseArrayValues && ratioZTween < 0.999f)
                    {
                        Vector3 diff = GetPoint(ratioZTween + 0.001f) - rectTransform.anchoredPosition3D;
                        float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
                        rectTransform.eulerAngles = new Vector3(0f, 0f, angle);
                    }
                }
                else if (actionType == ZTweenActionType.COLOR_UI)
                {
                    graphic.color = new Color(valueZTweenCurrent.x, valueZTweenCurrent.y, valueZTweenCurrent.z, graphic.color.a);
                }
                else if (actionType == ZTweenActionType.ALPHA_UI)
                {
                    graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, valueZTweenCurrent.x);
                }

                // The flag lets tweens that never set an update callback skip these checks.
                if (isHasCallbackUpdate == true)
                {
                    if (onUpdateFloat != null)
                    {
                        if (isCheckOnUpdateFloat)
                        {
                            if (goOnUpdateFloat == null)
                            {
                                Dispose();
                                return;
                            }
                        }

                        onUpdateFloat(valueZTweenCurrent.x);
                    }
                    else if (onUpdateVector2 != null)
                    {
                        if (isCheckOnUpdateVector2)
                        {
                            if (goOnUpdateVector2 == null)
                            {
                                Dispose();
                                return;
                            }
                        }

                        onUpdateVector2(new Vector2(valueZTweenCurrent.x, valueZTweenCurrent.y));
                    }
                    else if (onUpdateVector3 != null)
                    {
                        if (isCheckOnUpdateVector3)
                        {
                            if (goOnUpdateVector3 == null)
                            {
                                Dispose();
                                return;
                            }
                        }

                        onUpdateVector3(valueZTweenCurrent);
                    }
                }

                // Handles what follows an end reached this frame. It runs after the end value and
                // the update callback have gone out.
                if (_isZTweenFinished == true)
                {
                    if (_isPingPong == true)
                    {
                        // Flipping turns 1 into -1 at the end value and -1 into 1 back at the
                        // start. Only the second case completes a round trip.
                        direction *= -1;

                        if (direction == 1)
                        {
                            // Last round trip: onFinish runs, then the tween pauses, then it is
                            // disposed if auto dispose is on. In that order the callback still
                            // sees the tween holding its references.
                            if (loopCount == 1)
                            {
                                if (onFinish != null)
                                {
                                    if (isCheckOnFinish)
                                    {
                                        if (goOnFinish == null)
                                        {
                                            Dispose();
                                            return;
                                        }
                                    }

                                    onFinish();
                                }

                                // Pausing stops Update from advancing time. Play or Restart starts
                                // the tween again.
                                this.Pause();

                                if (_isAutoDispose)
                                {
                                    this.Dispose();
                                }
                            }
                            else if (loopCount > 1)
                            {
                                // Another round trip follows and the counter drops. With
                                // SetLoopCount(3), onStartLoop gets 2 and then 1, and the third
                                // return finishes the tween.
                                _isZTweenFinished = false;
                                loopCount--;

                                if (isUseDelayOnLoop == true)
                                {
                                    // The delay before the next trip is shortened by the overshoot
                                    // stored at the turn.
                                    tickDelay = timeDelayLength - tickOnFinishLeft;
                                }

                                if (onStartPingPong != null)
                                {
                                    if (isCheckOnStartPingPong)
                                    {
                                        if (goOnStartPingPong == null)
                                        {
                                            Dispose();
                                            return;
                                        }
                                    }
                                    onStartPingPong(direction);
                                }

                                if (onStartLoop != null)
                                {
                                    if (isCheckOnStartLoop)
                                    {
                                        if (goOnStartLoop == null)
                                        {
                                            Dispose();
                                            return;
                                        }
                                    }
                                    onStartLoop(loopCount);
                                }
                            }
                            else
                            {
                                // loopCount 0 is endless. The counter never changes, so
                                // onStartLoop receives 0 on every pass.
                                _isZTweenFinished = false;

                                if (isUseDelayOnLoop == true)
                                {
                                    tickDelay = timeDelayLength - tickOnFinishLeft;
                                }

                                if (onStartPingPong != null)
                                {
                                    if (isCheckOnStartPingPong)
                                    {
                                        if (goOnStartPingPong == null)
                                        {
                                            Dispose();
                                            return;
                                        }
                                    }

                                    onStartPingPong(direction);
                                }

                                if (onStartLoop != null)
                                {
                                    if (isCheckOnStartLoop)
                                    {
                                        if (goOnStartLoop == null)
                                        {
                                            Dispose();
                                            return;
                                        }
                                    }

                                    onStartLoop(loopCount);
                                }
                            }
                        }
                        else
                        {
                            // Turning at the end value: the same run continues backward.
                            _isZTweenFinished = false;

                            if (isUseDelayOnPingPong == true)
                            {
                                // The turn waits the full delay. When it ends, the leftover time
                                // becomes tick, and the backward leg then counts down from there.
                                tickDelay = timeDelayLength;
                            }

                            if (onStartPingPong != null)
                            {
                                if (isCheckOnStartPingPong)
                                {
                                    if (goOnStartPingPong == null)
                                    {
                                        Dispose();
                                        return;
                                    }
                                }

                                onStartPingPong(direction);
                            }
                        }
                    }
                    else
                    {
                        // Without ping-pong, reaching the end value completes a run.
                        if (loopCount == 1)
                        {
                            if (onFinish != null)
                            {
                                if (isCheckOnFinish)
                                {
                                    if (goOnFinish == null)
                                    {
                                        Dispose();
                                        return;
                                    }
                                }

                                onFinish();
                            }

                            // Pausing after onFinish leaves the final value in place until Play or
                            // Restart.
                            this.Pause();

                            if (_isAutoDispose)
                            {
                                this.Dispose();
                            }
                        }
                        else if (loopCount > 1)
                        {
                            // Same counting as the ping-pong case: each finished run lowers
                            // loopCount and reports the runs left.
                            _isZTweenFinished = false;
                            loopCount--;

                            if (isUseDelayOnLoop == true)
                            {
                                tickDelay = timeDelayLength - tickOnFinishLeft;
                            }

                            if (onStartLoop != null)
                            {
                                if (isCheckOnStartLoop)
                                {
                                    if (goOnStartLoop == null)
                                    {
                                        Dispose();
                                        return;
                                    }
                                }

                                onStartLoop(loopCount);
                            }
                        }
                        else
                        {
                            // Endless loop: the count stays 0 and each run starts right after the
                            // last, or after the shortened delay.
                            _isZTweenFinished = false;

                            if (isUseDelayOnLoop == true)
                            {
                                tickDelay = timeDelayLength - tickOnFinishLeft;
                            }

                            if (onStartLoop != null)
                            {
                                if (isCheckOnStartLoop)
                                {
                                    if (goOnStartLoop == null)
                                    {
                                        Dispose();
                                        return;
                                    }
                                }

                                onStartLoop(loopCount);
                            }
                        }
                    }
                }
            }
            else
            {
                // The delay counts down with the same time source as the run. The frame that
                // finishes the delay writes no value.
                tickDelay -= usedDeltaTime;

                if (tickDelay <= 0)
                {
                    if (timeLength == 0)
                    {
                        // A zero timeLength is replaced by 1, with tick set to 1. The next Update
                        // therefore reaches the end at once and writes the end value.
                        tick = timeLength = 1;
                    }
                    else
                    {
                        // Time left over after the delay starts the run. For example, 0.02 left
                        // and a 0.05 frame give a tick of 0.03.
                        tick = -tickDelay;
                    }
                }
            }
        }

        /// <summary>
        /// Returns to, to-360 or to+360, whichever lies nearest from. Example: from 350 to 10 gives
        /// distances 340, 700 and 20, so the result is 370. From 10 to 350 gives 340, 20 and 700,
        /// so the result is -10.
        /// </summary>
        public static float GetClosestRotation(float from, float to)
        {
            float diffUpToTo = 0f - (360f - to);
            float diffDownToTo = 360f + to;

            float absDiffNormal = Mathf.Abs(to - from);
            float absDiffUpToTo = Mathf.Abs(diffUpToTo - from);
            float absDiffDownToTo = Mathf.Abs(diffDownToTo - from);

            if (absDiffNormal < absDiffUpToTo && absDiffNormal < absDiffDownToTo)
            {
                return to;
            }
            else if (absDiffUpToTo < absDiffDownToTo)
            {
                return diffUpToTo;
            }

            return diffDownToTo;
        }

        /// <summary>
        /// Scans the cumulative length table for the first entry at or above the ratio. The
        /// returned sum works out to the ratio itself. When the ratio is above every entry, as
        /// eases that overshoot past 1 produce, it returns 1.
        /// </summary>
        float GetMap(float ratioZTween)
        {
            for (int i = 0; i < lengthsRatioValues.Length; i++)
            {
                if (lengthsRatioValues[i] >= ratioZTween)
                {
                    return lengthsRatioValues[i] + (ratioZTween - lengthsRatioValues[i]);
                }
            }

            return 1f;
        }

        /// <summary>
        /// Turns a 0..1 position into a point on the curve. It needs the path form of Initialize,
        /// which builds the tables it reads.
        /// </summary>
        public Vector3 GetPoint(float ratioZTween)
        {
            return Interpolate(GetMap(ratioZTween));
        }

        /// <summary>
        /// Uniform Catmull-Rom over the padded points: fract picks a section, and per is the
        /// position inside it. Example with 4 points (3 sections): fract 0.5 gives section 1 at per
        /// 0.5, halfway between the second and third points. fract 1 gives section 2 at per 1,
        /// exactly the last point.
        /// </summary>
        Vector3 Interpolate(float fract)
        {
            // The Min keeps fract 1 in the last section instead of one section past it.
            idxValue = Mathf.Abs(Mathf.Min(Mathf.FloorToInt(fract * numSectionsValue), numSectionsValue - 1));

            if (idxValue >= valuesZTweenFromTo.Length - 3)
            {
                idxValue -= valuesZTweenFromTo.Length - 3;
            }

            float per = fract * numSectionsValue - idxValue;

            var P0 = valuesZTweenFromTo[idxValue];
            var P1 = valuesZTweenFromTo[idxValue + 1];
            var P2 = valuesZTweenFromTo[idxValue + 2];
            var P3 = valuesZTweenFromTo[idxValue + 3];

            // Catmull-Rom basis. At per 0 it returns P1 and at per 1 it returns P2, so the curve
            // passes through every point the caller gave.
            return .5f * ((-P0 + 3f * P1 - 3f * P2 + P3) * (per * per * per) + (2f * P0 - 5f * P1 + 4f * P2 - P3) * (per * per) + (-P0 + P2) * per + 2f * P1);
        }

        //Métodos estáticos das funções de easing
        static float CalculateEaseInQuad(float start, float diff, float ratioZTween)
        {
            // Example: start 0, diff 10 and ratio 0.5 give 2.5. The change starts slowly and is
            // fastest at the end.
            return diff * ratioZTween * ratioZTween + start;
        }

        static float CalculateEaseOutQuad(float start, float diff, float ratioZTween)
        {
            // The mirror of ease-in: ratio 0.5 gives 7.5 from 0 to 10.
            return -diff * ratioZTween * (ratioZTween - 2) + start;
        }

        static float CalculateEaseInOutQuad(float start, float diff, float ratioZTween)
        {
            // The ratio is doubled so each half runs over 0..1. From 0 to 10, ratio 0.25 gives
            // 1.25 and ratio 0.75 gives 8.75.
            ratioZTween /= 0.5f;

            if (ratioZTween < 1)
            {
                return diff / 2 * ratioZTween * ratioZTween + start;
            }

            ratioZTween--;

            return -diff / 2 * ((ratioZTween) * (ratioZTween - 2) - 1) + start;
        }

        static float CalculateEaseInCubic(float start, float end, float ratioZTween)
        {
            // end becomes the difference here. Ratio 0.5 from 0 to 10 gives 1.25.
            end -= start;

            return end * ratioZTween * ratioZTween * ratioZTween + start;
        }

        static float CalculateEaseOutCubic(float start, float end, float ratioZTween)
        {
            // Shifting the ratio to -1..0 turns the cubic around. Ratio 0.5 becomes -0.5 and gives
            // 8.75 from 0 to 10.
            ratioZTween--;
            end -= start;

            return end * (ratioZTween * ratioZTween * ratioZTween + 1) + start;
        }

        static float CalculateEaseInOutCubic(float start, float end, float ratioZTween)
        {
            ratioZTween /= 0.5f;
            end -= start;

            if (ratioZTween < 1)
            {
                return end / 2 * ratioZTween * ratioZTween * ratioZTween + start;
            }

            // The second half uses the cubic centred at the end. Ratio 0.75 becomes 1.5 and then
            // -0.5, giving 5*(2-0.125) = 9.375 from 0 to 10.
            ratioZTween -= 2;

            return end / 2 * (ratioZTween * ratioZTween * ratioZTween + 2) + start;
        }

        static float CalculateEaseInQuart(float start, float end, float ratioZTween)
        {
            end -= start;

            // Ratio 0.5 from 0 to 10 gives 0.625.
            return end * ratioZTween * ratioZTween * ratioZTween * ratioZTween + start;
        }

        static float CalculateEaseOutQuart(float start, float end, float ratioZTween)
        {
            ratioZTween--;
            end -= start;

            // Ratio 0.5 becomes -0.5. Its fourth power minus 1 is -0.9375, so the result is 9.375
            // from 0 to 10.
            return -end * (ratioZTween * ratioZTween * ratioZTween * ratioZTween - 1) + start;
        }

        static float CalculateEaseInOutQuart(float start, float end, float ratioZTween)
        {
            ratioZTween /= 0.5f;
            end -= start;

            if (ratioZTween < 1)
            {
                // The first half is a quartic over the doubled ratio, scaled to half the change.
                return end / 2 * ratioZTween * ratioZTween * ratioZTween * ratioZTween + start;
            }

            ratioZTween -= 2;

            return -end / 2 * (ratioZTween * ratioZTween * ratioZTween * ratioZTween - 2) + start;
        }

        static float CalculateEaseInQuint(float start, float end, float ratioZTween)
        {
            end -= start;

            // Ratio 0.5 from 0 to 10 gives 0.3125.
            return end * ratioZTween * ratioZTween * ratioZTween * ratioZTween * ratioZTween + start;
        }

        static float CalculateEaseOutQuint(float start, float end, float ratioZTween)
        {
            ratioZTween--;
            end -= start;

            // Ratio 0.5 becomes -0.5, giving 10*(1-0.03125) = 9.6875.
            return end * (ratioZTween * ratioZTween * ratioZTween * ratioZTween * ratioZTween + 1) + start;
        }

        static float CalculateEaseInOutQuint(float start, float end, float ratioZTween)
        {
            ratioZTween /= 0.5f;
            end -= start;

            if (ratioZTween < 1)
            {
                // Halves as in the other in-out curves: the fifth power over the doubled ratio.
                return end / 2 * ratioZTween * ratioZTween * ratioZTween * ratioZTween * ratioZTween + start;
            }

            ratioZTween -= 2;

            return end / 2 * (ratioZTween * ratioZTween * ratioZTween * ratioZTween * ratioZTween + 2) + start;
        }

        static float CalculateEaseInSine(float start, float end, float ratioZTween)
        {
            end -= start;

            float _duration = 1f;

            // _duration is fixed at 1, so the ratio maps straight onto a quarter turn. Ratio 0.5
            // from 0 to 10 gives 10-10*cos 45°, about 2.93.
            return -end * Mathf.Cos(ratioZTween / _duration * (Mathf.PI * 0.5f)) + end + start;
        }

        static float CalculateEaseOutSine(float start, float end, float ratioZTween)
        {
            end -= start;

            float _duration = 1f;

            // Ratio 0.5 from 0 to 10 gives 10*sin 45°, about 7.07.
            return end * Mathf.Sin(ratioZTween / _duration * (Mathf.PI * 0.5f)) + start;
        }

        static float CalculateEaseInOutSine(float start, float end, float ratioZTween)
        {
            end -= start;

            float _duration = 1f;

            // Half a cosine wave from start to end. Ratio 0.5 gives the midpoint exactly.
            return -end / 2 * (Mathf.Cos(Mathf.PI * ratioZTween / _duration) - 1) + start;
        }

        static float CalculateEaseInExpo(float start, float end, float ratioZTween)
        {
            end -= start;

            float _duration = 1f;

            // At ratio 0 this gives start plus 2^-10 (about 0.001) of the change. At ratio 1 it
            // gives end exactly.
            return end * Mathf.Pow(2, 10 * (ratioZTween / _duration - 1)) + start;
        }

        static float CalculateEaseOutExpo(float start, float end, float ratioZTween)
        {
            end -= start;

            float _duration = 1f;

            // At ratio 0 this gives start exactly. At ratio 1 it gives end less about 0.001 of the
            // change.
            return end * (-Mathf.Pow(2, -10 * ratioZTween / _duration) + 1) + start;
        }

        static float CalculateEaseInOutExpo(float start, float end, float ratioZTween)
        {
            ratioZTween /= 0.5f;
            end -= start;

            if (ratioZTween < 1)
            {
                // The first half is the ease-in exponential over the doubled ratio, scaled to half
                // the change.
                return end / 2 * Mathf.Pow(2, 10 * (ratioZTween - 1)) + start;
            }

            ratioZTween--;

            return end / 2 * (-Mathf.Pow(2, -10 * ratioZTween) + 2) + start;
        }

        static float CalculateEaseInCirc(float start, float end, float ratioZTween)
        {
            end -= start;

            // A quarter circle. Ratio 0.5 from 0 to 10 gives 10*(1-sqrt 0.75), about 1.34.
            return -end * (Mathf.Sqrt(1 - ratioZTween * ratioZTween) - 1) + start;
        }

        static float CalculateEaseOutCirc(float start, float end, float ratioZTween)
        {
            ratioZTween--;
            end -= start;

            // Ratio 0.5 becomes -0.5, giving 10*sqrt 0.75, about 8.66.
            return end * Mathf.Sqrt(1 - ratioZTween * ratioZTween) + start;
        }

        static float CalculateEaseInOutCirc(float start, float end, float ratioZTween)
        {
            ratioZTween /= 0.5f;
            end -= start;

            if (ratioZTween < 1)
            {
                // Each half is a quarter circle over the doubled ratio, scaled to half the change.
                return -end / 2 * (Mathf.Sqrt(1 - ratioZTween * ratioZTween) - 1) + start;
            }

            ratioZTween -= 2;

            return end / 2 * (Mathf.Sqrt(1 - ratioZTween * ratioZTween) + 1) + start;
        }

        static float CalculateEaseInBounce(float start, float end, float ratioZTween)
        {
            end -= start;

            float d = 1f;

            // The out-bounce played backward: it is evaluated at 1 minus the ratio and subtracted
            // from the change, so the bounces come at the start.
            return end - CalculateEaseOutBounce(0, end, d - ratioZTween) + start;
        }

        static float CalculateEaseOutBounce(float start, float end, float ratioZTween)
        {
            ratioZTween /= 1f;
            end -= start;

            // Four parabola pieces split at 1, 2 and 2.5 out of 2.75. 7.5625 is 2.75 squared, so
            // the first piece reaches the end at 1/2.75. Later pieces dip less, and ratio 1 gives
            // 7.5625*(0.125/2.75)^2 + 0.984375 = 1.
            if (ratioZTween < (1 / 2.75f))
            {
                return end * (7.5625f * ratioZTween * ratioZTween) + start;
            }

            if (ratioZTween < (2 / 2.75f))
            {
                ratioZTween -= (1.5f / 2.75f);

                return end * (7.5625f * ratioZTween * ratioZTween + .75f) + start;
            }

            if (ratioZTween < (2.5f / 2.75f))
            {
                ratioZTween -= (2.25f / 2.75f);

                return end * (7.5625f * ratioZTween * ratioZTween + .9375f) + start;
            }

            ratioZTween -= (2.625f / 2.75f);

            return end * (7.5625f * ratioZTween * ratioZTween + .984375f) + start;
        }

        static float CalculateEaseInOutBounce(float start, float end, float ratioZTween)
        {
            end -= start;
            float d = 1f;

            // The first half is the in-bounce at double speed, scaled to half the change. The
            // second half is the out-bounce, offset by half the change.
            if (ratioZTween < d / 2)
            {
                return CalculateEaseInBounce(0, end, ratioZTween * 2) * 0.5f + start;
            }
            else
            {
                return CalculateEaseOutBounce(0, end, ratioZTween * 2 - d) * 0.5f + end * 0.5f + start;
            }
        }

        static float CalculateEaseInBack(float start, float end, float ratioZTween)
        {
            end -= start;
            ratioZTween /= 1;

            float s = 1.70158f;

            // s sets the overshoot, so the value first moves below start. Ratio 0.5 from 0 to 10
            // gives 10*0.25*(2.70158*0.5-1.70158), about -0.88.
            return end * (ratioZTween) * ratioZTween * ((s + 1) * ratioZTween - s) + start;
        }

        static float CalculateEaseOutBack(float start, float end, float ratioZTween)
        {
            float s = 1.70158f;
            end -= start;
            ratioZTween = (ratioZTween / 1) - 1;

            // Shifting the ratio to -1..0 mirrors ease-in-back, so the value passes end before it
            // settles there.
            return end * ((ratioZTween) * ratioZTween * ((s + 1) * ratioZTween + s) + 1) + start;
        }

        static float CalculateEaseInOutBack(float start, float end, float ratioZTween)
        {
            float s = 1.70158f;
            end -= start;
            ratioZTween /= .5f;

            if ((ratioZTween) < 1)
            {
                // s is scaled by 1.525 in both halves, which gives the in-out form a larger
                // overshoot.
                s *= (1.525f);

                return end / 2 * (ratioZTween * ratioZTween * (((s) + 1) * ratioZTween - s)) + start;
            }

            ratioZTween -= 2;

            s *= (1.525f);

            return end / 2 * ((ratioZTween) * ratioZTween * (((s) + 1) * ratioZTween + s) + 2) + start;
        }

        static float CalculateEaseInElastic(float start, float end, float ratioZTween)
        {
            end -= start;

            float d = 1f;
            float p = d * .3f;
            float s = 0;
            float a = 0;

            // Both ends return exactly, without using the sine.
            if (ratioZTween == 0) { return start; }

            if ((ratioZTween /= d) == 1) { return start + end; }

            // a starts at 0, so this first branch is always taken. The amplitude is the change,
            // and s is p/4, which is 0.075, a quarter of the 0.3 period.
            if (a == 0f || a < Mathf.Abs(end))
            {
                a = end;
                s = p / 4;
            }
            else
            {
                s = p / (2 * Mathf.PI) * Mathf.Asin(end / a);
            }

            ratioZTween--;

            // After the decrement the ratio runs from -1 to 0, so 2^(10t) grows the oscillation
            // toward the end.
            return -(a * Mathf.Pow(2, 10 * (ratioZTween)) * Mathf.Sin((ratioZTween * d - s) * (2 * Mathf.PI) / p)) + start;
        }

        static float CalculateEaseOutElastic(float start, float end, float ratioZTween)
        {
            end -= start;

            float d = 1f;
            float p = d * .3f;
            float s = 0;
            float a = 0;

            if (ratioZTween == 0) { return start; }

            if ((ratioZTween /= d) == 1) { return start + end; }

            if (a == 0f || a < Mathf.Abs(end))
            {
                a = end;
                s = p / 4;
            }
            else
            {
                s = p / (2 * Mathf.PI) * Mathf.Asin(end / a);
            }

            // The oscillation starts at full size and shrinks as 2^(-10t), settling on end.
            return (a * Mathf.Pow(2, -10 * ratioZTween) * Mathf.Sin((ratioZTween * d - s) * (2 * Mathf.PI) / p) + end + start);
        }

        static float CalculateEaseInOutElastic(float start, float end, float ratioZTween)
        {
            end -= start;

            float d = 1f;
            float p = d * .3f;
            float s = 0;
            float a = 0;

            if (ratioZTween == 0) { return start; }

            // The ratio is doubled, and the exact end is returned at 2.
            if ((ratioZTween /= d / 2) == 2) { return start + end; }

            if (a == 0f || a < Mathf.Abs(end))
            {
                a = end;
                s = p / 4;
            }
            else
            {
                s = p / (2 * Mathf.PI) * Mathf.Asin(end / a);
            }

            if (ratioZTween < 1)
            {
                ratioZTween--;

                // First half: a growing oscillation at half size around start.
                return -0.5f * (a * Mathf.Pow(2, 10 * (ratioZTween)) * Mathf.Sin((ratioZTween * d - s) * (2 * Mathf.PI) / p)) + start;
            }

            ratioZTween--;

            // Second half: a shrinking oscillation at half size that settles on end.
            return a * Mathf.Pow(2, -10 * (ratioZTween)) * Mathf.Sin((ratioZTween * d - s) * (2 * Mathf.PI) / p) * .5f + end + start;
        }

        static float CalculateEaseSpring(float start, float end, float ratioZTween)
        {
            // Clamping keeps ratios outside 0..1 at the ends.
            ratioZTween = Mathf.Clamp01(ratioZTween);

            // At 0 this gives 0. At 1 it gives exactly 1, because the sine term is multiplied by
            // (1-ratio)^2.2 and the outer factor falls to 1. In between it overshoots; ratio 0.5
            // gives about 1.05.
            ratioZTween = (Mathf.Sin(ratioZTween * Mathf.PI * (0.2f + 2.5f * ratioZTween * ratioZTween * ratioZTween)) * Mathf.Pow(1f - ratioZTween, 2.2f) + ratioZTween) * (1f + (1.2f * (1f - ratioZTween)));

            return start + (end - start) * ratioZTween;
        }


        /// <summary>
        /// Starts at 0, peaks near 1 a little past a tenth of the way, then swings around 0 with
        /// shrinking size and ends at 0. The curve is static, so all tweens share it.
        /// </summary>
        static AnimationCurve punchAnimationCurve = new AnimationCurve(new Keyframe[9] { new Keyframe(0f, 0f), new Keyframe(0.112586f, 0.9976035f), new Keyframe(0.3120486f, -0.1720615f), new Keyframe(0.4316337f, 0.07030682f), new Keyframe(0.5524869f, -0.03141804f), new Keyframe(0.6549395f, 0.003909959f), new Keyframe(0.770987f, -0.009817753f), new Keyframe(0.8838775f, 0.001939224f), new Keyframe(1f, 0f) });

        /// <summary>
        /// Rises to +1 at a quarter of the way, falls to -1 at three quarters, and returns to 0 at
        /// the end.
        /// </summary>
        static AnimationCurve shakeAnimationCurve = new AnimationCurve(new Keyframe[4] { new Keyframe(0f, 0f), new Keyframe(0.25f, 1f), new Keyframe(0.75f, -1f), new Keyframe(1f, 0f) });

        static float CalculateTweenOnAnimationCurve(float start, float diff, float ratioZTween, AnimationCurve animationCurve)
        {
            // Example: start 5, diff 2 and a curve value of 1 give 7. Both curves are 0 at their
            // ends, so the value ends where it began.
            return start + diff * animationCurve.Evaluate(ratioZTween);
        }
    }
}
