using UnityEngine;
using System.Collections;
using System;

public static class ASUtility
{
    public static Color black = new Color(0f, 0f, 0f, 1f);
    public static Color blackTransp = new Color(0f, 0f, 0f, 0f);

    /// <summary>
    /// A copy of prefab placed under parent (null: at the scene root).
    /// </summary>
    public static Transform Instantiate(Transform prefab, Transform parent)
    {
        return UnityEngine.Object.Instantiate(prefab, parent);
    }

    public static SystemLanguage GetApplicationSystemLanguage()
    {
        return Application.systemLanguage;
    }

    public struct EvadePoint
    {
        public Vector3 centre;
        public float dimension;
        public float intensity;
    }

    public enum VerticalClamp
    {
        None, Up, Down, Both
    }

    public enum HorizontalClamp
    {
        None, Left, Right, Both
    }

    //function used to calculate the mid of a flot vector
    public static float VectorMid(float[] vector)
    {
        // Mean of absolute values: {-2, 4} gives 3. An empty array yields NaN from 0/0.
        float res = 0f;
        for (int i = 0; i < vector.Length; i++)
        {
            res += Mathf.Abs(vector[i]);
        }
        return res / vector.Length;
    }

    /// <summary>
    /// Both ends are inclusive and the thresholds may come in either order, so IsBetween(5, 10, 0)
    /// is true.
    /// </summary>
    public static bool IsBetween(float value, float thresholdA, float thresholdB)
    {
        //swap values
        if (thresholdA > thresholdB)
        {
            float temp = thresholdA;
            thresholdA = thresholdB;
            thresholdB = temp;
        }

        return (value >= thresholdA && value <= thresholdB);
    }

    /// <summary>
    /// Local wall-clock time in 100-nanosecond ticks, meant to be paired with CalcTime.
    /// </summary>
    public static long GetTime()
    {
        return DateTime.Now.Ticks;
    }

    /// <summary>
    /// Converts a tick difference to seconds: 15,000,000 ticks gives 1.5. Negative when timeTo is
    /// earlier.
    /// </summary>
    public static float CalcTime(long timeFrom, long timeTo)
    {
        //return calculated time in seconds
        TimeSpan elapsedTime = new TimeSpan(timeTo - timeFrom);
        return (float)elapsedTime.TotalMilliseconds / 1000f;
    }



    /// <summary>
    /// Returns the sibling index, or -1 for an object with no parent.
    /// </summary>
    public static int FindChildNumber(Transform transform)
    {
        Transform articulation = transform.parent;
        if (articulation)
        {
            for (int n = 0; n < articulation.childCount; n++)
            {

                if (articulation.GetChild(n) == transform)
                {
                    return n;

                }
            }
        }

        return -1;
    }

    /// <summary>
    /// The result is value over the span, clamped to [0, 1]: min 0, max 10, value 5 gives 0.5; min
    /// 2, max 10, value 6 gives 0.75. A negative min is first added to both max and value.
    /// </summary>
    public static float Proportion(float min, float max, float value)
    {
        if (min < 0f)
        {
            max += min;
            value += min;
            min = 0f;
        }

        return Mathf.Clamp01(value / (max - min));
    }

    /// <summary>
    /// 1 up to maxInt, then falls linearly to 0 over a further zeroDistance: maxInt 2, zeroDistance
    /// 4, value 4 gives 0.5, and 6 or more gives 0.
    /// </summary>
    public static float LinearCalculator(float value, float maxInt, float zeroDistance)
    {
        //FORMULA for zeroed linear calculation: y=-((x-b)/(a-b))+1 (a= zero value, b = max value, x = current value)
        //double formula y = - ( 1 / ( a - b ) ) * x + a / ( a - b ); LINEAR FUNCTION, y = -mx+q is correct

        if (value < maxInt)
        {
            return 1;
        }

        // Max(0,) arguments function (x=value,b=maxInt,a=zeroDistance): - ( 1 / ( a - b ) * x + a / ( a - b )
        return Mathf.Clamp01(-((value - maxInt) / zeroDistance) + 1);
    }

    /// <summary>
    /// Here zeroDistance is the absolute point where the result reaches 0: maxInt 2, zeroDistance
    /// 6, value 4 gives 0.5.
    /// </summary>
    public static float LinearCalculatorReal(float value, float maxInt, float zeroDistance)
    {
        //FORMULA for zeroed linear calculation: y=-((x-b)/(a-b))+1 (a= zero value, b = max value, x = current value)
        //double formula y = - ( 1 / ( a - b ) ) * x + a / ( a - b ); LINEAR FUNCTION, y = -mx+q is correct

        if (value < maxInt)
        {
            return 1;
        }

        // Max(0,) arguments function (x=value,b=maxInt,a=zeroDistance): - ( 1 / ( a - b ) * x + a / ( a - b )
        return Mathf.Clamp01(-((value - maxInt) / (zeroDistance - maxInt)) + 1);
    }

    //DIRECT COPY OF TRANSFORM PARAMETERS, PROTOTYPING PORPUSE
    //PASTING TRANSFORMS PROCEDURE
    ///////////////////////////////////////////////////////
    private class MemTransform
    {
        /// <summary>
        /// Snapshot of one transform, matched back by name only; scale and place in the hierarchy
        /// are not kept.
        /// </summary>
        public string name;
        public Vector3 localPosition;
        public Quaternion localRotation;

        public MemTransform(string name, Vector3 localPosition, Quaternion localRotation)
        {
            this.name = name;
            this.localPosition = localPosition;
            this.localRotation = localRotation;
        }
    }

    /// <summary>
    /// Activates the whole subtree, so children that were set inactive one by one come on as well.
    /// </summary>
    public static void RecursiveDeepActivation(Transform tras)
    {
        tras.gameObject.SetActive(true);

        foreach (Transform child in tras)
        {
            RecursiveDeepActivation(child);
        }
    }

    //reduced angle [-180,180] deg
    public static float SignedAngle(Quaternion rotationA, Quaternion rotationB)
    {
        // Only the heading in the horizontal XZ plane counts; pitch and roll are ignored. Positive
        // when B turns toward +X from A: A facing +Z and B facing +X give 90.
        Vector3 dirA = rotationA * Vector3.forward;
        Vector3 dirB = rotationB * Vector3.forward;
        float angleA = Mathf.Atan2(dirA.x, dirA.z) * Mathf.Rad2Deg;
        float angleB = Mathf.Atan2(dirB.x, dirB.z) * Mathf.Rad2Deg;
        return Mathf.DeltaAngle(angleA, angleB);
    }

    /// <summary>
    /// Unsigned angle from Vector3.Angle, signed by the X component of the cross product, so the
    /// sign tracks turns about the X axis: A = (0,0,1), B = (0,1,0) gives -90. When cross.x is 0
    /// the result stays positive.
    /// </summary>
    public static float SignedAngle(Vector3 vectorA, Vector3 vectorB)
    {
        float angle = Vector3.Angle(vectorA, vectorB);
        // Determine if the angle is clockwise or counter-clockwise.
        if (Vector3.Cross(vectorA, vectorB).x < 0)
        {
            angle = -angle;
        }
        return angle;
    }

    //clamp unsigned angle
    public static float ClampAngle(float angle, float min, float max)
    {
        // Only one 360 step is applied, so inputs should lie within [-540, 540]: 270 becomes -90
        // before clamping.
        if (angle < -180f)
        {
            angle += 360F;
        }
        if (angle > 180f)
        {
            angle -= 360F;
        }
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Each axis steps t units toward its target on its own, not a fraction of the distance:
    /// (0,0,0) to (2,1,0) with t 1 gives (1,1,0).
    /// </summary>
    public static Vector3 Vector3Interpolation(Vector3 from, Vector3 to, float t)
    {
        from.x = ASUtility.FloatInterpolation(from.x, to.x, t);
        from.y = ASUtility.FloatInterpolation(from.y, to.y, t);
        from.z = ASUtility.FloatInterpolation(from.z, to.z, t);

        return from;
    }

    /// <summary>
    /// The array must be non-empty; the integer Random.Range excludes its upper bound.
    /// </summary>
    public static UnityEngine.Object RandomElement(UnityEngine.Object[] vector)
    {
        int randomIndex = UnityEngine.Random.Range(0, vector.Length);
        if (randomIndex == vector.Length)
            randomIndex = 0;

        return vector[randomIndex];
    }

    /// <summary>
    /// Moves from toward to by a fixed step t and never past it: 0 to 1 with t 0.3 gives 0.3, and
    /// from 0.9 gives 1. When from equals to, the value stays put.
    /// </summary>
    public static float FloatInterpolation(float from, float to, float t)
    {
        float deltaValue = to - from;
        from = Mathf.Clamp(from + t * Mathf.Sign(deltaValue), Mathf.Min(from, to), Mathf.Max(from, to));

        return from;
    }

    /// <summary>
    /// A node with an excluded tag is skipped together with its whole subtree. Only the first
    /// Collider on each node is changed.
    /// </summary>
    public static void RecursiveColliderSetTrigger(Transform tras, bool value, params string[] exludeTag)
    {
        if (exludeTag.Length > 0)
        {
            foreach (string tag in exludeTag)
            {
                if (tras.tag == tag)
                {

                    return;
                }
            }
        }


        Collider collider = tras.GetComponent<Collider>();

        if (collider)
        {
            collider.isTrigger = value;
        }

        foreach (Transform child in tras)
        {
            RecursiveColliderSetTrigger(child, value, exludeTag);
        }
    }

    /// <summary>
    /// Each call creates a new Material that the caller owns.
    /// </summary>
    public static Material GenerateMaterialOfColor(Color colorMat)
    {
        Material tempMat = new Material(Shader.Find("Diffuse"));


        tempMat.color = colorMat;
        return tempMat;
    }

    /// <summary>
    /// Direct children of tras are checked first, then each child subtree depth-first; returns the
    /// first match or null. tras itself is never matched.
    /// </summary>
    public static Transform RecursiveSearch(Transform tras, string name)
    {
        var res = tras.FindChild(name);
        Transform recursiveRes = null;
        if (res)
        {
            recursiveRes = res;
        }
        else
        {
            foreach (Transform child in tras)
            {
                Transform tempRes = RecursiveSearch(child, name);

                if (tempRes != null)
                {
                    recursiveRes = tempRes;
                    break;
                }
            }

            return recursiveRes;
        }
        return recursiveRes;
    }

    /// <summary>
    /// Copies the shorter length only; extra elements of dest keep their values, and references are
    /// copied, not the objects.
    /// </summary>
    public static void CopyVector(System.Object[] source, System.Object[] dest)
    {
        int minimum = Mathf.Min(source.Length, dest.Length);

        for (int i = 0; i < minimum; i++)
        {
            dest[i] = source[i];

        }

    }

    /// <summary>
    /// Places item number of maxNumber along an arc in the XY plane, starting at from degrees and
    /// stepping angle/(maxNumber-1) with decreasing angle about +Z. maxNumber must be at least 2.
    /// from 90, angle 180, maxNumber 3, distance 1 gives (0,1,0), (1,0,0), (0,-1,0).
    /// </summary>
    public static Vector3 CirclePosition(Vector3 objPosition, float distance, float from, float angle, int maxNumber, int number)
    {
        return objPosition + Quaternion.AngleAxis(from - (angle / (maxNumber - 1)) * number, new Vector3(0, 0, 1)) * new Vector3(1, 0, 0) * distance;

    }

    /// <summary>
    /// Builds a slash-separated path from root's name down to the match, such as "Root/Arm/Hand";
    /// returns an empty string when nothing is found.
    /// </summary>
    public static string FindTransformPath(Transform root, string name)
    {
        Transform tObj = null;
        tObj = RecursiveSearch(root, name);

        if (tObj != null)
        {
            string path = tObj.name;
            while (tObj != root && tObj.parent != null)
            {
                tObj = tObj.parent;
                path = tObj.name + "/" + path;
            }
            return path;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// This function look for the first upper object with a different tag
    /// (example to check whether an object is in collider through the upper object reference)
    /// </summary>
    /// <param name="obj">The object to start with and to look for</param>
    /// <param name="difTag">The tag to look for</param>
    /// <returns></returns>
    public static string FindUpperDifferentTag(Transform obj, string difTag = "Untagged")
    {
        // obj itself is checked first; when it and every ancestor carry difTag, difTag is
        // returned.
        if (obj.tag != difTag)
        {
            return obj.tag;
        }
        else
        {
            if (obj.parent != null)
            {
                obj = obj.parent;
                return FindUpperDifferentTag(obj, difTag);
            }
            else
            {
                return difTag;
            }
        }
    }

    //FUNCTION for blend between baseTexture and overTexture
    // (alpha channel of overTexture is used to decide the blendign and overwrite the alpha channel of baseTexture)
    public static void blendTexture(ref Texture2D baseTexture, Texture2D overTexture)
    {

        // Both textures must be readable, and overTexture needs at least as many pixels as
        // baseTexture because pixels are paired by index.
        if (overTexture == null)
        {
            return;
        }

        Color[] baseMatrix = baseTexture.GetPixels(0, 0, baseTexture.width, baseTexture.height);
        Color[] overMatrix = overTexture.GetPixels(0, 0, overTexture.width, overTexture.height);


        for (int i = 0; i < baseMatrix.Length; i++)
        {
            float alpha = overMatrix[i].a;
            float baseAlpha = baseMatrix[i].a;
            // Removes the white background from the over colour: alpha 0.5 and value 0.75 give
            // 0.5. Pixels with alpha 0 skip the colour blend, so this division is never used for
            // them.
            Color tempColor = (overMatrix[i] - Color.white * (1 - alpha)) / alpha;

            if (alpha != 0)
            {
                // Over a black base that example yields 0.25 in each colour channel.
                baseMatrix[i] *= (1 - alpha);
                baseMatrix[i] += tempColor * alpha;
            }

            // Alpha accumulates the over alpha and is capped at 1.
            baseMatrix[i].a = Mathf.Clamp(baseAlpha + alpha, 0f, 1f);
        }

        baseTexture.SetPixels(0, 0, baseTexture.width, baseTexture.height, baseMatrix);
        // Apply uploads the changed pixels; without it the GPU copy keeps the old image.
        baseTexture.Apply();



    }

    //function used to duplicate animation clip in the given transform reference object
    /// <summary>
    /// this function duplicate a certain animation clip in the given object transform account
    /// </summary>
    /// <param name="_object">The transform reference to the desired object</param>
    /// <param name="srcAnimation">The name of the source animation that needs to be replicated</param>
    /// <param name="dstAnimation">the name of the destination animation that will appear into the source animation script name account</param>
    /// <example>Implementation Example: EventsManager.cs,GetWinsScript.cs</example>
    public static void CopyAnimationClip(Transform _object, string srcAnimation, string dstAnimation)
    {
        // The object needs an Animation component that already holds srcAnimation; the clip is
        // registered again under dstAnimation.
        AnimationClip scrAnimationClip = _object.GetComponent<Animation>().GetClip(srcAnimation);

        _object.GetComponent<Animation>().AddClip(scrAnimationClip, dstAnimation);

    }

    //function for manage a monocolored texture automatically
    public static Texture2D CreateColouredTexture(int width, int height, Color color)
    {
        // Apply runs once after all pixels are set, since each Apply uploads the whole texture.
        // The caller owns the returned texture.
        Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                tex.SetPixel(x, y, color);
            }
        }

        tex.Apply();

        return tex;

    }

    //FUCTION for drawing simple texture as gui object on the scene (dimension are normalized, x and y are percentage absolutes like texturecoordinates)
    /// <summary>
    /// This function draw a quad in a centered position on the monitor with an undefined texture in it.
    /// The quad is drawn with his dimension so it's adapt for any reseolution dimension.
    /// This function allow to set a ratio dimension from the basic square (haft width and half height)
    /// </summary>
    /// <type>GUI function, static</type>
    /// <param name="x">The distance of the quad on the x.select texture should be squared 1:1 otherwise it will fill the shorter dimension</param>
    /// <param name="y">The distance of the quad on the y.As before the texture should be squared 1:1 and the ratio should be 1 otherwise it will be resized</param>
    /// <param name="dimension">The dimension of the quad. This dimesnion is percentage mediated on the screen due to resolution.
    ///  So that if the dimension pass is 0.2.
    ///  There is not matter which resolution is initialized,
    ///  The dimension of the quad will be 20% of the screen resolution in dimensions.
    ///  If there is not matter about which resolution is initialized, the dimension should be relative to the base resolution 
    ///  the project is planned for.</param>
    /// <param name="texture">The texture to draw. Whatever type of textures in particular alpha shaped</param>
    /// <param name="alpha">This variable control the transparency of the texture</param>
    /// <param name="ratio">This variable control the curvature of the texture in the quad. The deafult value (1) represent a perfect square</param>
    /// <returns>Return a rect object equal to the first one to assert the special transformation set and whether it is betwwen the screen margins</returns>
    public static Rect DrawQuadTexture(float x, float y, float dimension, Texture2D texture, float alpha = 1f, float ratio = 1f)
    {
        // Only valid inside OnGUI. x, y and dimension are used as given in GUI coordinates,
        // centred on (x, y): x 100, y 50, dimension 20, ratio 2 gives (90, 30, 20, 40).
        Color t_col = GUI.color;
        GUI.color = new Color(1f, 1f, 1f, alpha);

        Rect position = new Rect(x - (dimension / 2), y - ((dimension / 2) * ratio), dimension, dimension * ratio);


        GUI.DrawTexture(position, texture);

        // Restores GUI.color so later GUI calls are not tinted by alpha.
        GUI.color = t_col;

        return position;
    }

    /// <summary>
    /// This funnction once charged a sorted vector of integer elements, shuffles randomly the elements predifined but they stay referenced 
    /// to their initial references
    /// </summary>
    /// <param name="vec">The vector passed as reference by the caller</param>
    /// <returns>The same function does not returns a value</returns>
    public static void ShuffleVector(int[] vec)
    {
        // Shuffles in place; each index is swapped with a random index anywhere in the array,
        // possibly itself.
        for (int i = 0; i < vec.Length; i++)
        {
            int randomPos = UnityEngine.Random.Range(0, vec.Length);
            int EL = vec[i];
            vec[i] = vec[randomPos];
            vec[randomPos] = EL;
        }
    }

    /// <summary>
    /// This function initialize a vector of integer passed as referenced to equal
    /// to the natural number that defaines the sorted vector
    /// </summary>
    /// <param name="vec">The vector to initialize and to shuffle for brothers purpose</param>
    /// <returns>The same function does not returns a value</returns>
    public static void InitializeVector(int[] vec)
    {
        // Filling with 0..Length-1 and then calling ShuffleVector gives a random order of indices.
        for (int i = 0; i < vec.Length; i++)
        {
            vec[i] = i;
        }
    }

    /// <summary>
    /// Function used to copy every transform array started from the given reference.
    /// The path is recorded with name and component transforms structured in an arraylist
    /// It is a self function and works recursively .
    /// </summary>
    /// <type>function Static, class</type>
    /// <param name="transform">The transform referenced to the child that has to be data copied</param>
    /// <returns>An ArrayList filled by transform references copied structured in the main object path</returns>
    /// <example>USAGE EXAMPLE: ASGazeWhiteBoard.cs method Start(), CopyTransform() </example>
    public static ArrayList CopyTransforms(Transform transf)
    {
        // Pre-order list: each parent comes before its children, and transf itself is first. Only
        // local position and rotation are stored.
        ArrayList objectList = new ArrayList();

        objectList.Add(new MemTransform(transf.name, transf.transform.localPosition, transf.transform.localRotation));

        for (int n = 0; n < transf.childCount; n++)
        {

            ArrayList childList = CopyTransforms(transf.GetChild(n));

            for (int c = 0; c < childList.Count; c++)
            {
                objectList.Add(childList[c]);
            }

        }

        return objectList;

    }

    /// <summary>
    /// Funnction used to paste a copied version of every transform child of the parent in the current main trasform object.
    /// It is not a recursive function.
    /// </summary>
    /// <type>function Static, class</type>
    /// <param name="mainTransform">The transform referenced to the object main root. Used to retrieve the child, given the path</param>
    /// <param name="memTransform">The arraylist that contains the object path structured stored transforms</param>
    /// <returns>It does not returns a value instead it reads a data defined object and write the copied ones</returns>
    /// <example>USAGE EXAMPLE:ASGazeWhiteBoard.cs method Start(), PasteTransforms() </example>
    public static void PasteTransforms(Transform mainTransform, ArrayList memTransform)
    {
        for (int i = 0; i < memTransform.Count; i++)
        {

            // Entries are matched by name among descendants of mainTransform, so duplicate names
            // all land on the first match and unmatched entries are skipped. The root's entry
            // applies only if a descendant shares its name.
            MemTransform temp = (MemTransform)memTransform[i];
            //Find the main object to change
            var dest = RecursiveSearch(mainTransform, temp.name);
            //Transform copied
            if (dest)
            {
                dest.transform.localPosition = temp.localPosition;
                dest.transform.localRotation = temp.localRotation;
            }

        }
    }


    //USED to clamp between a min and a max a vector3
    /// <summary>
    /// Limit a first vector given his max and min magnitude, acccording to a second one
    /// </summary>
    /// <param name="vector">the first vector to limit</param>
    /// <param name="min">the min vector</param>
    /// <param name="max">the max vector</param>
    /// <returns>The first vector clamped</returns>
    public static Vector3 VectorClamp(Vector3 vector, float min, float max)
    {
        // Magnitude ends up in [min, max] with direction kept: (3,4,0) with max 2.5 gives
        // (1.5,2,0). A zero vector stays zero.
        vector = Vector3.ClampMagnitude(vector, max);
        if (vector.magnitude < min)
            vector = vector.normalized * min;
        return vector;
    }

    //USED to get the minimum beetween a two vectors given the magnitude
    /// <summary>
    /// Cnompare the magnitude(e.g. length) between two vectors3 and returns the min one (sometimes usefull when different components need
    /// to be compared with the shorter one)
    /// </summary>
    /// <param name="first">the first vector to be compared</param>
    /// <param name="second">the second vector to be compared</param>
    /// <returns>The vector3 with is smaller than the other one</returns>
    public static Vector3 VectorMinMagnitute(Vector3 first, Vector3 second)
    {
        // On equal magnitudes second is returned.
        if (first.magnitude < second.magnitude)
            return first;
        else
            return second;
    }

    //used to ciclically gooes from min to max value
    /// <summary>
    /// sinTimer is a function that cyclically goes from the min the max of the value painned 
    /// one time for the period
    /// </summary>
    /// <param name="time">the time to process</param>
    /// <param name="period">The period needed to accomplish a cycle min-max+max+min </param>
    /// <param name="min">The min value</param>
    /// <param name="max">The max value</param>
    /// <returns>A value from [min max]</returns>
    public static float SinTimer(float time, float period, float min = 0, float max = 1)
    {

        // Starts at the midpoint, rising: period 2, min 0, max 1 gives 0.5 at time 0, 1 at 0.5, 0
        // at 1.5.
        return min + ((Mathf.Sin(time * (1 / (period)) * 2 * Mathf.PI) + 1) / 2) * (max - min);
    }


    //USED to draw a custom texture in Unity Lab. it defines the texture position clamping amount of the texture itself
    //FUCTION for drawing simple clamped texture as gui object on the scene (dimension are normalized, x and y are percentage absolutes like texturecoordinates)
    /// <summary>
    /// This function draw a quad in a centered position on the monitor with an undefined texture in it.
    /// The quad is drawn with his dimension so it's adapt for any reseolution dimension.
    /// The quad with his clamped texture, this clamped texture is drawn proportionally to the size of the quad 
    /// (e.g. the position, not the size of the quad). This function is intended to place correctly a texture in the quad, 
    /// without manage its size
    /// </summary>
    /// <type>GUI function, static</type>
    /// <param name="position">The position of the quad on which clamp the texture. This particular position is related to the resolution
    /// setted and unlike the dimension it is not normalized. So that you have to set the distances in px in point of the screen.</param>
    /// <param name="verticalClamp">This parameter represent the clamping that has to be min, up, down or both as default. The clamping is about the
    /// up and down of the quad for the texture property.</param>
    /// <param name="horizontalClamp">This parameter represent the clamping that has to be min, left, right or both as default. The clamping is about
    /// left and right the quad for the texture property.</param>
    /// <param name="texture">The texture to draw. Whatever type of textures in particular alpha shaped</param>
    /// <excemple>USED for managing the Laser color for snap-gaze engine</excemple>
    public static void DrawClampedTexture(Rect position, VerticalClamp verticalClamp, HorizontalClamp horizontalClamp, Texture2D texture)
    {
        //location of the quad
        float positionX = 0;
        // Clamped sides stretch the drawn rect to the screen edge while texture coordinates keep
        // the texture's scale and placement from position. position must have non-zero width and
        // height.
        float positionY = 0;

        float drawnWidth = 0;
        float drawnHeight = 0;

        float textureX = 0;
        float textureY = 0;


        switch (verticalClamp)
        {
            case VerticalClamp.None:
                positionY = position.y;
                drawnHeight = position.height;
                break;

            case VerticalClamp.Down:
                //standard
                positionY = position.y;
                drawnHeight = Screen.height - position.y;
                textureY = -((drawnHeight / position.height) - 1);

                break;

            case VerticalClamp.Up:
                positionY = 0;
                drawnHeight = position.y + position.height;
                break;

            case VerticalClamp.Both:
                positionY = 0;
                drawnHeight = Screen.height;
                textureY = -((Screen.height - position.y) / position.height) + 1;
                break;
        }

        switch (horizontalClamp)
        {
            case HorizontalClamp.None:
                positionX = position.x;
                drawnWidth = position.width;
                break;

            case HorizontalClamp.Left:
                //standard
                positionX = 0;
                drawnWidth = position.x + position.width;
                textureX = -(drawnWidth / position.width - 1);
                break;

            case HorizontalClamp.Right:
                positionX = position.x;
                drawnWidth = Screen.width - position.x;
                break;

            case HorizontalClamp.Both:
                positionX = 0;
                drawnWidth = Screen.width;
                textureX = -(position.x) / position.width;
                break;
        }


        // Horizontal Both, x 100, width 200, screen 800: drawn over 0..800 with u from -0.5 across
        // 4 units, so u 0 stays at x 100. Coordinates outside [0, 1] follow the texture's wrap
        // mode.
        float resX = drawnWidth / position.width;
        float resY = drawnHeight / position.height;

        GUI.DrawTextureWithTexCoords(new Rect(positionX, positionY, drawnWidth, drawnHeight), texture, new Rect(textureX, textureY, resX, resY));

    }

    //USED TO DEFINE A MY FADER
    /// <summary>
    /// This class is created to control the set and the application of a desired function used to fade(in or out) or an object
    /// by control the aplha (evrywhere you could call it for whatever reason)
    /// </summary>
    public class Fader
    {
        /// <summary>
        /// A value in [0, 1] moved by Update; duration is the seconds for a full 0-to-1 span and
        /// direction its sign. A new Fader is idle until a Start call, and modality is Once unless
        /// given.
        /// </summary>
        public enum Directions
        {
            up = 1,
            down = -1
        };

        //set of the function behaviour
        public enum Modality
        {
            Once,
            Loop,
            PingPong
        }


        private float duration = 1f;
        private Directions direction = Directions.up;
        private bool fading = false;
        private float fader;
        private float startValue;

        private Modality modality;

        public Fader()
        {
            this.fading = false;
            this.fader = 0f;
            this.direction = Directions.up;
            this.duration = 1f;
        }

        public Fader(float duration)
        {
            this.fading = false;
            this.fader = 0f;
            this.direction = Directions.up;
            this.duration = duration;
        }

        public Fader(float startValue, Directions direction, float duration)
        {
            this.fading = false;
            this.fader = startValue;
            this.startValue = startValue;
            this.direction = direction;
            this.duration = duration;
        }

        //construct and set the desired behaviour
        public Fader(float startValue, Directions direction, float duration, Modality modality)
        {
            this.fading = false;
            this.fader = startValue;
            this.startValue = startValue;
            this.direction = direction;
            this.duration = duration;
            this.modality = modality;
        }

        //Implemented this function in order to be a substitute of the basic variable whose meaning is ambiguous inside the function context
        public bool IsFading
        {
            get
            {
                return this.fading;
            }
        }

        public Directions Direction
        {
            get
            {
                return this.direction;
            }
            set
            {
                this.direction = value;
            }
        }

        public float Duration
        {
            get
            {
                return this.duration;
            }
            // A change takes effect on the next Update, altering the rate of a fade already
            // running.
            set
            {
                this.duration = value;
            }
        }

        public void Update(float deltaTime)//DeltaTime transofrmed using the modality set
        {
            if (this.fading)
            {
                // duration 2, deltaTime 0.5, up: +0.25 per call, so going from 0.5 to 1 takes 1
                // second. A duration of 0 reaches the end on the next call with a positive
                // deltaTime.
                this.fader += deltaTime / this.duration * (float)this.direction;

                // At either end any overshoot is dropped; Once stops, Loop jumps to the opposite
                // end keeping direction, PingPong reverses direction.
                if (this.fader <= 0)
                {
                    this.fader = 0;

                    switch (modality)
                    {
                        case Modality.Once:
                            this.fading = false;
                            break;

                        case Modality.Loop:
                            this.fader = 1;
                            break;

                        case Modality.PingPong:
                            this.direction = Directions.up;
                            break;

                    }
                }

                else if (this.fader >= 1)
                {
                    this.fader = 1;

                    switch (modality)
                    {
                        case Modality.Once:
                            this.fading = false;
                            break;

                        case Modality.Loop:
                            this.fader = 0;
                            break;

                        case Modality.PingPong:
                            this.direction = Directions.down;
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Start the set function applying it on the desired function
        /// </summary>
        public void StartFading()
        {
            this.fading = true;
        }

        /// <summary>
        /// A new applying of the function by putting the fader to his starting value 
        /// </summary>
        public void StartNew()
        {
            fader = startValue;
            this.fading = true;
        }

        /// <summary>
        /// Start if the new applying an function brand new
        /// </summary>
        public void StartIfNew()
        {
            // Starts only when idle and exactly at 0.
            if (!IsFading && GetValue() == 0)
                StartFading();
        }

        /// <summary>
        /// Start the function but also set the machine in his new direction
        /// </summary>
        /// <param name="direction"></param>
        public void StartFading(Directions direction)
        {
            this.direction = direction;
            this.fading = true;
        }

        //Start the function Fading until the new value is reached incresing da current value to the new value.
        /// <summary>
        /// Start the function Fading until the new value is reached incresing da current value to the new value.
        /// The starting value it float [0 1], the direction is setted forward or backward as you prefer,
        /// the duration represent the time (in seconds) to arrive from 0 to 1 and also reverse.
        /// </summary>
        /// <param name="startValue"></param>
        /// <param name="direction"></param>
        /// <param name="duration"></param>
        public void StartFading(float startValue, Directions direction, float duration)
        {
            // The startValue given here sets the current value only; StartNew still returns to the
            // constructor's startValue.
            this.fading = true;
            this.fader = startValue;
            this.direction = direction;
            this.duration = duration;
        }

        /// <summary>
        /// Stop the fading
        /// </summary>
        public void StopFading()
        {
            this.fading = false;
        }

        /// <summary>
        /// Get the function value
        /// </summary>
        /// <returns>A value within [0 1] according the fading function</returns>
        public float GetValue()
        {
            return this.fader;
        }

        /// <summary>
        /// A utility function to start an animation throughout the description of the movment through cos
        /// </summary>
        /// <returns>A value within [0 1] eased with a cosine curve</returns>
        public float GetCosValue()
        {
            // Eased in and out: 0, 0.5 and 1 map to themselves, 0.25 gives about 0.15.
            return (1f - Mathf.Cos(this.fader * Mathf.PI)) / 2f;
        }

        /// <summary>
        /// Get the function duration, the number of seconds needed to arrive to the end of the function
        /// </summary>
        /// <returns>The duration in s. as float</returns>
        public float GetDuration()
        {
            return this.duration;
        }

        /// <summary>
        /// Invert (e.g. reverse it) the sense actually for the applied function
        /// </summary>
        public void Invert()
        {
            // Also sets fading, so it restarts a fader that stopped at an end.
            this.direction = (this.direction == Directions.up ? Directions.down : Directions.up);
            this.fading = true;
        }

        /// <summary>
        /// Get the sin value genereted by the this existing function 
        /// </summary>
        /// <param name="multiplier">A factor to control the velocity of the animation</param>
        /// <returns>A sin float value</returns>
        public float GetSinValue(float multiplier)
        {
            // Peaks at fader 0.5; a multiplier above 1 lets the clamp flatten the top: multiplier
            // 2 reaches 1 at fader 1/6.
            return Mathf.Clamp01(Mathf.Sin(this.fader * Mathf.PI) * multiplier);
        }

        /// <summary>
        /// Set the duration for the transformation (e.g for fade in)
        /// </summary>
        /// <param name="duration">The duration in seconds as float</param>
        public void SetDuration(float duration)
        {
            this.duration = duration;
        }
    }

}
