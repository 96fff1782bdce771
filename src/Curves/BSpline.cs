/*
 * Keeps an ordered array of control vertices and treats each neighbouring pair as one cubic Bezier
 * segment, built from a CV's position, its right tangent, the next CV's left tangent and the next
 * CV's position. In the editor it draws the curve as gizmo lines and spaces `numLineDots` dot
 * objects at roughly equal arc length along the whole curve. UpdateCurve is the refresh path after
 * edits: it first syncs the CV array with the children of cvsParent, then rebuilds the normalized
 * arc-length table and moves the dots. CreateDots must run first so that the dot, position and
 * orientation arrays exist with `numLineDots` entries. PlaceOnCVs puts one instance of a prefab on
 * each CV and carries over the dungeon id from any instance it replaces.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WorldMap;

namespace Curves
{
    [ExecuteInEditMode]
    public class BSpline : MonoBehaviour
    {
        /// <summary>
        /// Number of Bezier steps per segment, used for drawing, for measuring segment length and
        /// for sizing the arc-length sample table (resolution × segment count).
        /// </summary>
        public int resolution = 10;
        public bool lockY = true;

        public bool showCurve = true;
        public float gizmoSize = 0.5f;
        public GameObject dotObject;
        public GameObject placeOnCVs;

        /// <summary>
        /// Dot count along the curve; with values of 1 or less, CreateDots and UpdateDots do
        /// nothing to the dots.
        /// </summary>
        public int numLineDots;
        /// <summary>
        /// Up vector passed to LookRotation when each dot is turned to face along the curve.
        /// </summary>
        public Vector3 up;

        public bool orderBySegment;
        /// <summary>
        /// For each segment, the index of the last dot that falls inside it; filled by
        /// UpdateEquidistantCurvePoints.
        /// </summary>
        public int[] segmentEndIndices;

        public bool showCVs;
        public float splineLength;
        public Transform dotsParent;
        public Transform placedOnCVsParent;
        /// <summary>
        /// Its children are the CV game objects, and UpdateCVs takes their sibling order as the CV
        /// order.
        /// </summary>
        [SerializeField] private Transform cvsParent;
        public bool dirty;
        public Material VectroMat;

        /// <summary>
        /// Ordered CVs; entries i and i+1 bound segment i, so n CVs give n-1 segments.
        /// </summary>
        [SerializeField] private ControlVertex[] controlVertices = new ControlVertex[0];
        [SerializeField] private float[] segmentLengths;
        /// <summary>
        /// Cumulative chord length at each sample divided by the total, so it rises from 0 at the
        /// first sample to 1 at the last.
        /// </summary>
        [SerializeField] private float[] arcLengths;

        /// <summary>
        /// Parallel arrays of length numLineDots, allocated by CreateDots and indexed by dot.
        /// </summary>
        public GameObject[] dotsOnCurve;
        public Vector3[] positionsOnCurve;
        public Vector3[] orientationsOnCurve;

        // Initialize a new BSpline curve.
        public static BSpline NewInstance()
        {
            // Builds a root "Curve" object with a hidden "CVs" child that holds the CV objects,
            // then adds the component, a DotsParent and two CVs at the origin and at (1,0,1), so
            // the new curve starts with one segment.
            GameObject splinePref = new GameObject();
            splinePref.name = "Curve";
            GameObject cvs = new GameObject();
            cvs.name = "CVs";
            cvs.transform.parent = splinePref.transform;

            // Hide the CV's from the hierarchy panel.
            cvs.hideFlags = HideFlags.HideInHierarchy;

            BSpline newSpline = splinePref.AddComponent<BSpline>();
            // cvsParent has to be set before AddCV, because AddCV parents each new CV under it.
            newSpline.cvsParent = cvs.transform;
            newSpline.dotsParent = CreateDotsParent(newSpline).transform;

            // Add initial CV's.
            newSpline.AddCV(Vector3.zero); // Add the first CV.
            newSpline.AddCV(new Vector3(1, 0, 1));

            return newSpline;
        }

        private static GameObject CreateDotsParent(BSpline spline)
        {
            // The object initializer sets properties on the new object's Transform, parenting it
            // to the spline's root at world position zero.
            return new GameObject
            {
                name = "DotsParent",
                transform =
                {
                    parent = spline.transform,
                    position = Vector3.zero
                }
            };
        }

        /// <summary>
        /// Destroys the previous holder, then puts a fresh instance of placeOnCVs on every CV as
        /// its stickToCV. If the CV already had one, the new instance takes its parent, position
        /// and WorldMapDungeonNode dungeonId, so both objects need that component, and the old one
        /// is destroyed. Otherwise the new instance goes under a new PlacedOnCVs holder at the CV's
        /// position.
        /// </summary>
        public void PlaceOnCVs()
        {
            if (placedOnCVsParent != null)
            {
                // Objects parented to the old holder are destroyed with it, so any CV that pointed
                // at one compares equal to null below and gets a fresh placement under the new
                // holder.
                DestroyImmediate(placedOnCVsParent.gameObject);
            }

            if (placeOnCVs != null)
            {
                placedOnCVsParent = new GameObject().transform;
                placedOnCVsParent.name = "PlacedOnCVs";
                placedOnCVsParent.parent = gameObject.transform;
                placedOnCVsParent.localPosition = Vector3.zero;
                foreach (ControlVertex cv in controlVertices)
                {
                    GameObject newPlacedOnCV = (GameObject) Instantiate(placeOnCVs);
                    GameObject placedOnCV = newPlacedOnCV;
                    // The old reference is saved before stickToCV is overwritten so its parent,
                    // position and id can still be read.
                    GameObject origPlacedOnCV = cv.stickToCV;
                    cv.stickToCV = placedOnCV;
                    if (origPlacedOnCV != null)
                    {
                        placedOnCV.transform.parent = origPlacedOnCV.transform.parent;
                        placedOnCV.transform.position = origPlacedOnCV.transform.position;
                        placedOnCV.GetComponent<WorldMapDungeonNode>().dungeonId =
                            origPlacedOnCV.GetComponent<WorldMapDungeonNode>().dungeonId;
                        DestroyImmediate(origPlacedOnCV);
                    }
                    else
                    {
                        placedOnCV.transform.parent = placedOnCVsParent.transform;
                        placedOnCV.transform.position = cv.transform.position;
                    }
                }

                // The holder stays empty only when every CV already had an instance, because each
                // of those replacements went back to its old parent.
                if (placedOnCVsParent.transform.childCount == 0)
                {
                    DestroyImmediate(placedOnCVsParent.gameObject);
                }
            }
        }

        /// <summary>
        /// Returns a list that matches controlVertices index for index, with null where a CV has
        /// nothing placed on it.
        /// </summary>
        public List<GameObject> GetPlacedOnCVs()
        {
            var placedOnCVList = new List<GameObject>();
            foreach (ControlVertex cv in controlVertices)
            {
                if (cv.stickToCV != null)
                {
                    placedOnCVList.Add(cv.stickToCV);
                }
                else
                {
                    placedOnCVList.Add(null);
                }
            }

            return placedOnCVList;
        }

        /// updates the gizmo size of all CV's, left and right tangents
        public void SetGizmoSize(float size)
        {
            gizmoSize = size; // set global size setting
            foreach (ControlVertex cv in controlVertices)
            {
                cv.gizmoSize = size;
                cv.rightT.gizmoSize = size;
                cv.leftT.gizmoSize = size;
            }
        }

        /// <summary>
        /// Unity calls this while drawing gizmos in the editor; the curve is drawn only while
        /// showCurve is set.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (showCurve)
            {
                DrawCurve();
            }
        }

        // update all CV's
        public void ToggleShowCurve(bool showCurve)
        {
            // Only a change in value reaches the CVs. The parameter shadows the field, hence the
            // `this.` qualifier.
            if (showCurve != this.showCurve)
            {
                this.showCurve = showCurve;
                foreach (ControlVertex cv in controlVertices)
                {
                    cv.showGizmos = showCurve;
                    cv.leftT.showGizmos = showCurve;
                    cv.rightT.showGizmos = showCurve;
                }
            }
        }

        /// update all CV's
        public void ToggleLockYMove(bool lockY)
        {
            // As in ToggleShowCurve, only a change is applied, and it goes to every CV and to both
            // of its tangents.
            if (lockY != this.lockY)
            {
                this.lockY = lockY;
                foreach (ControlVertex cv in controlVertices)
                {
                    cv.lockY = lockY;
                    cv.leftT.lockY = lockY;
                    cv.rightT.lockY = lockY;
                }
            }
        }

        // hide or show CV's and Tangents
        public void ToggleVisible(bool visible)
        {
            showCVs = visible;
            if (showCVs)
            {
                // The hideFlags on the CVs parent decide whether the CV objects appear in the
                // hierarchy panel.
                cvsParent.gameObject.hideFlags = HideFlags.None;
            }
            else
            {
                cvsParent.gameObject.hideFlags = HideFlags.HideInHierarchy;
            }
        }

        // called when user updates cv position in editor
        public void UpdateCurve()
        {
            // The order matters: the CV array must match the CV objects before the dot placement
            // reads it.
            UpdateCVs();	// takes care of interpolation
            UpdateDots();	// updates constant speed dots that follow the curve
        }

        // make sure the CV array matches the CV game objects.
        private void UpdateCVs()
        {
            // Rebuilds the array from cvsParent's children in sibling order when it is null or
            // shorter than the child count; for example, 3 children against 2 entries gives a new
            // 3-entry array. When the array is longer, entries whose objects were destroyed
            // compare equal to null and are compacted out.
            if (controlVertices == null || controlVertices.Length < cvsParent.childCount)
            {
                Debug.Log("CV count different from CV game object count ,: updating");
                controlVertices = new ControlVertex[cvsParent.childCount];	// init list
                for (int i = 0; i < controlVertices.Length; i++)
                {
                    controlVertices[i] = cvsParent.GetChild(i).GetComponent<ControlVertex>();
                }
            }
            if (controlVertices.Length > cvsParent.childCount)
            {
                Debug.Log("CV OBJECT HAS GOT INNACURATE ,: removal or something something");
                RemoveNullObjectsFromCVs();
            }
        }

        /// <summary>
        /// Sets every entry equal to cv to null, then compacts the array; the CV's game object
        /// itself is not destroyed here.
        /// </summary>
        public void RemoveCV(ControlVertex cv)
        {
            for (int i = 0; i < controlVertices.Length; i++)
            {
                if (controlVertices[i].Equals(cv))
                {
                    controlVertices[i] = null;
                }
            }
            RemoveNullObjectsFromCVs();
        }

        /// <summary>
        /// Compacts in two passes and keeps the order; for example, [A, null, B] becomes [A, B].
        /// </summary>
        private void RemoveNullObjectsFromCVs()
        {
            var newCVs = new ControlVertex[controlVertices.Length];
            int count = 0;
            for (int i = 0; i < controlVertices.Length; i++)
            {
                if (controlVertices[i] != null)
                {
                    newCVs[count] = controlVertices[i];
                    count++;
                }
            }

            controlVertices = new ControlVertex[count];
            for (int i = 0; i < controlVertices.Length; i++)
            {
                controlVertices[i] = newCVs[i];
            }
        }

        // Updates the dots moving around.
        private void UpdateDots()
        {
            // Dots move only when there are at least two CVs (one segment), more than one dot and
            // a dots parent. The loop also relies on CreateDots having filled dotsOnCurve.
            if (controlVertices.Length > 1)
            {
                if (numLineDots > 1)
                {
                    if (dotsParent != null)
                    {
                        UpdateEquidistantCurvePoints();

                        for (int i = 0; i < dotsOnCurve.Length; i++)
                        {
                            // Dots are reparented on every update because ResetDotsParent may have
                            // replaced the parent object.
                            dotsOnCurve[i].transform.parent = dotsParent;
                            dotsOnCurve[i].transform.position = positionsOnCurve[i];
                            dotsOnCurve[i].transform.rotation = Quaternion.LookRotation(orientationsOnCurve[i], up);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Estimates the length of segment idx as the sum of `resolution` chords between Bezier
        /// points at t = i/resolution, starting from the CV position; with resolution 10 that is 10
        /// chords. Any idx outside 0..Length-2 gives a length of 0.
        /// </summary>
        private float UpdateSegmentLength(int idx)
        {
            float totalLength = 0.0f;
            if (idx >= 0 && idx < controlVertices.Length - 1)
            {
                Vector3 oldPos = controlVertices[idx].transform.position;
                for (int i = 1; i <= resolution; i++)
                {
                    Vector3 p = Bezier3.GetPoint(
                        controlVertices[idx].transform.position,
                        controlVertices[idx].rightT.transform.position,
                        controlVertices[idx + 1].leftT.transform.position,
                        controlVertices[idx + 1].transform.position,
                        (float) i / resolution
                        );
                    totalLength += (p - oldPos).magnitude;
                    oldPos = p;
                }
            }
            segmentLengths[idx] = totalLength;
            return totalLength;
        }

        /// <summary>
        /// Grows the array by one, copying the old entries, then puts a new instance of the "CV"
        /// prefab in the last slot. It also sets the CV's spline back-reference and parents the CV
        /// under cvsParent at the given world position. A null array becomes a one-entry array.
        /// </summary>
        public UnityEngine.Object AddCV(Vector3 position)
        {
            // adds new CV in the end of the CV array
            ControlVertex[] cvs;
            if (controlVertices == null)
            {
                controlVertices = new ControlVertex[1];
            }
            else
            {
                cvs = new ControlVertex[controlVertices.Length + 1];
                controlVertices.CopyTo(cvs, 0);
                controlVertices = cvs;
            }
            // Needs a GameObject prefab named "CV" in a Resources folder that carries a
            // ControlVertex component.
            UnityEngine.Object controlVertexPrefab = Resources.Load("CV", typeof (GameObject));
            UnityEngine.Object instantiatedCv = Instantiate(controlVertexPrefab);
            GameObject newCVgo = instantiatedCv as GameObject;
            controlVertices[controlVertices.Length - 1] = newCVgo.GetComponent<ControlVertex>();

            controlVertices[controlVertices.Length - 1].spline = this;
            newCVgo.transform.parent = cvsParent;
            newCVgo.transform.position = position;
            return newCVgo;
        }

        /// <summary>
        /// Appends a new CV, then moves it to just after the existing CV nearest to the given
        /// position, both in the array and in sibling order, and refreshes the curve. For example,
        /// with A, B and C and the nearest at B (index 1), the order becomes A, B, N, C.
        /// </summary>
        public UnityEngine.Object AddCVNearClosest(Vector3 position)
        {
            UnityEngine.Object newCV = AddCV(position);
            GameObject newCvGo = (GameObject) newCV;
            // find the closest CV
            int closestCVIndex = -1;
            float minD = float.MaxValue;
            // The bound Length-1 leaves out the new CV, which sits last and would always be
            // nearest at distance zero.
            for (int i = 0; i < controlVertices.Length - 1; i++)
            {
                float d = Vector3.Distance(controlVertices[i].transform.position, position);
                if (d < minD)
                {
                    minD = d;
                    closestCVIndex = i;
                }
            }
            // insert behind that, first, save old CV's in new array
            ControlVertex[] oldCVs = controlVertices;
            controlVertices = new ControlVertex[oldCVs.Length];
            // copy in right order
            for (int l = 0; l < controlVertices.Length; l++)
            {
                if (l <= closestCVIndex)
                {
                    controlVertices[l] = oldCVs[l];
                }
                else if (l == closestCVIndex + 1)
                {	// at this point, insert new CV, the last one in old array
                    controlVertices[l] = oldCVs[oldCVs.Length - 1];
                }
                else
                {
                    controlVertices[l] = oldCVs[l - 1];
                }
            }
            // Sibling order must match array order because UpdateCVs rebuilds the array from the
            // child order.
            newCvGo.transform.SetSiblingIndex(closestCVIndex + 1);
            UpdateCurve();
            return newCvGo;
        }

        /// <summary>
        /// Replaces the dots parent, which destroys the old dots, then allocates the three parallel
        /// arrays and places numLineDots copies of dotObject through UpdateCurve. Without
        /// dotObject, or with numLineDots of 1 or less, only the parent is reset and the arrays are
        /// left as they were.
        /// </summary>
        public void CreateDots()
        {
            ResetDotsParent();
            if (dotObject != null)
            {
                if (numLineDots > 1)
                {
                    dotsOnCurve = new GameObject[numLineDots];
                    orientationsOnCurve = new Vector3[numLineDots];
                    positionsOnCurve = new Vector3[numLineDots];
                    for (int i = 0; i < numLineDots; i++)
                    {
                        dotsOnCurve[i] =
                            ((GameObject) Instantiate(dotObject, Vector3.zero, Quaternion.identity));
                    }
                    UpdateCurve();
                }
            }
        }

        private void ResetDotsParent()
        {
            if (dotsParent != null)
            {
                DestroyImmediate(dotsParent.gameObject);
            }
            dotsParent = CreateDotsParent(this).transform;
        }

        /// <summary>
        /// Draws every segment between neighbouring CVs as gizmo lines.
        /// </summary>
        private void DrawCurve()
        {
            if (controlVertices.Length > 0)
            {
                for (int i = 0; i < controlVertices.Length - 1; i++)
                {
                    DrawSegment(
                        controlVertices[i].transform.position,
                        controlVertices[i].rightT.transform.position,
                        controlVertices[i + 1].leftT.transform.position,
                        controlVertices[i + 1].transform.position);
                }
            }
        }

        /// <summary>
        /// Draws `resolution` straight lines along the Bezier curve, starting at p1.
        /// </summary>
        private void DrawSegment(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
        {
            Vector3 oldPos = p1;
            for (int i = 1; i <= resolution; i++)
            {
                Vector3 p = Bezier3.GetPoint(p1, p2, p3, p4, (float) i / resolution);
                Gizmos.DrawLine(oldPos, p);
                oldPos = p;
            }
        }

        /// <summary>
        /// Samples the curve at global parameter i·s for N = resolution × segments samples and sums
        /// the chord distances between them into arcLengths. It then divides by the total so the
        /// table runs from 0 to 1. With resolution 10 and 3 CVs, N = 20, and the caller passes s =
        /// 1/19, so the last sample lands at t = 1.
        /// </summary>
        private void RecalcCurveSamples(float s)
        {
            int numberOfSamples = resolution * (controlVertices.Length - 1);
            float[] times = new float[numberOfSamples];
            Vector3[] samples = new Vector3[numberOfSamples];
            float[] ds = new float[numberOfSamples];

            for (int i = 0; i < numberOfSamples; i++)
            {
                times[i] = i * s;
                samples[i] = GetCurvePoint(times[i]);
                if (i > 0)
                {
                    ds[i] = Vector3.Distance(samples[i], samples[i - 1]);
                }
            }

            arcLengths = new float[numberOfSamples];
            arcLengths[0] = 0;
            for (int i = 1; i < numberOfSamples; i++)
            {
                arcLengths[i] = arcLengths[i - 1] + ds[i];
            }
            // Starts at 1 because arcLengths[0] is already 0; after this pass the last entry
            // equals 1.
            for (int i = 1; i < numberOfSamples; i++)
            {
                arcLengths[i] = arcLengths[i]
                                                       / arcLengths[numberOfSamples - 1];
            }
        }

        /// <summary>
        /// Gives each dot a target fraction dot/(numLineDots-1) of the total length; with 5 dots
        /// the targets are 0, 0.25, 0.5, 0.75 and 1. It finds the sample just below each target and
        /// interpolates linearly to a fractional sample index, then turns that back into a global t
        /// and evaluates the curve there. Along the way it records where each segment's dots end.
        /// </summary>
        private void UpdateEquidistantCurvePoints()
        {
            int numberOfSamples = resolution * (controlVertices.Length - 1);
            var arcLengthStepSize = 1.0f / (numberOfSamples - 1);
            RecalcCurveSamples(arcLengthStepSize);

            var desiredArcLengthFraction = 1.0f / (numLineDots - 1);

            segmentEndIndices = new int[controlVertices.Length - 1];
            var segment = 0;

            for (var dot = 0; dot < numLineDots; dot++)
            {
                var pathLocation = dot*desiredArcLengthFraction;
                // FindIndex returns the last sample strictly below the target. Because the last
                // entry is exactly 1, a target of 1 gets N-2, which keeps nearestIndex+1 inside
                // the table.
                var nearestIndex = FindIndex(arcLengths, pathLocation);
                // For example, if arcLengths[k] = 0.2, arcLengths[k+1] = 0.3 and the target is
                // 0.25, the fraction is 0.5 and t = (k + 0.5)·s.
                var fraction = (pathLocation - arcLengths[nearestIndex])/
                               (arcLengths[nearestIndex + 1] - arcLengths[nearestIndex]);
                float tVal = (nearestIndex+fraction) * arcLengthStepSize;

                var pos = GetCurvePoint(tVal);
                positionsOnCurve[dot] = pos;
                // The facing direction is a forward difference over a small step in t, not an
                // exact tangent.
                orientationsOnCurve[dot] = GetCurvePoint(tVal + 0.001f) - pos;

                var newSegment = GetSegment(tVal);
                // When a dot falls in a new segment, the previous dot is stored as the end of the
                // old segment.
                if (segment != newSegment)
                {
                    segmentEndIndices[segment] = dot - 1;
                    segment = newSegment;
                }
            }

            // The final segment always ends at the last dot.
            segmentEndIndices[segmentEndIndices.Length - 1] = dotsOnCurve.Length - 1;
        }

        /// <summary>
        /// Scans the whole ascending table and keeps the last index whose value is below d; returns
        /// 0 when d is at or below every entry.
        /// </summary>
        private int FindIndex(float[] dd, float d)
        {
            int idx = 0;

            for (int i = 0; i < dd.Length; i++)
            {
                if (d > dd[i])
                {
                    idx = i;
                }
            }
            return idx;
        }

        /// <summary>
        /// Maps a global t in [0,1] to a segment by giving each of the Length-1 segments an equal
        /// share of t, then rescales to a local t. With 3 CVs the step is 0.5, so t = 0.75 gives
        /// segment 1 at local 0.5. t = 1 would give segment 2, which is clamped to 1 at local 1,
        /// the last CV.
        /// </summary>
        private Vector3 GetCurvePoint(float t)
        {
            float arcLengthStepSize = 1.0f / (controlVertices.Length - 1);
            int segmentToUse = (int) (t / arcLengthStepSize);
            if (segmentToUse == controlVertices.Length - 1)
            {
                segmentToUse = controlVertices.Length - 2;
            }
            float modifiedT = (t - arcLengthStepSize * segmentToUse) / arcLengthStepSize;

            Vector3 p = Bezier3.GetPoint
                (
                    controlVertices[segmentToUse].transform.position,
                    controlVertices[segmentToUse].rightT.transform.position,
                    controlVertices[segmentToUse + 1].leftT.transform.position,
                    controlVertices[segmentToUse + 1].transform.position,
                    modifiedT
                );

            return p;
        }

        /// <summary>
        /// Uses the same t-to-segment mapping as GetCurvePoint, so the recorded segments match the
        /// points that were evaluated.
        /// </summary>
        private int GetSegment(float t)
        {
            float arcLengthStepSize = 1.0f / (controlVertices.Length - 1);
            int segment = (int) (t / arcLengthStepSize);
            if (segment == controlVertices.Length - 1)
            {
                segment = controlVertices.Length - 2;
            }

            return segment;
        }
    }
}
