using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

/// <summary>
/// Helper class -- basic tools for doing things outside Unity's default
/// capabilities
/// </summary>
public class Helper
{
    #region Variables
    /// <summary>
    /// Trim characters that should be ignored when processing incoming
    /// strings
    /// </summary>
    static char[] trim = new char[] { '\r', '\n', '\t', ' ' };

    // Quick access to NoneBlock
    public static Block NoneBlock = GetBlock( BlockTypes.None );
    
    // Quick access to AcidBlock
    public static Block AcidBlock = GetBlock( BlockTypes.Acid );
    #endregion

    #region 3d Math
    /// <summary>
    /// Gets a ray through the center of the camera
    /// </summary>
    /// <returns>A Ray with its direction originating at the camera</returns>
    public static Ray GetCameraRay()
    {
        // Camera.main must exist; with no camera tagged MainCamera this throws a
        // NullReferenceException.
        return new Ray( Camera.main.transform.position, Camera.main.transform.forward );
    }
    #endregion

    #region Unity Object Manipulation
    /// <summary>
    /// Sometimes Unity's actions have yet to be implemented, this serves as a
    /// workaround for deleting even the children of them.
    /// </summary>
    /// <param name="parent">GameObject to delete all children from</param>
    /// <returns>Nothing</returns>
    public static void DestroyChildren( GameObject parent )
    {
        // Grab all of the children that are immediate descendents (not children of children)
        List<Transform> children = parent.transform.Cast<Transform>().ToList<Transform>();

        // The children were copied into a list first, so destroying them does not change the
        // transform collection being walked.
        foreach( Transform child in children )
        {
            // Object.Destroy is deferred to the end of the frame, so the children still show up
            // under the parent for the rest of this frame.
            UnityEngine.Object.Destroy( child.gameObject );
        }
    }
    #endregion

    #region Parsers
    /// <summary>
    /// Parses the incoming string and creates an Enum of the specified type
    /// </summary>
    /// <typeparam name="TYPE">Type of the Enum to create on string data</typeparam>
    /// <param name="value">String value to convert into an Enum</param>
    /// <returns>The Enum of the specified type derived from the string input</returns>
    public static TYPE ParseEnum<TYPE>( string value )
    {
        // Matching is case-insensitive; an unknown name throws ArgumentException and a null value
        // throws ArgumentNullException.
        return (TYPE)Enum.Parse( typeof(TYPE), value, true );
    }

    /// <summary>
    /// Pointer to the colors dictionary that is used for mapped string to colors
    /// </summary>
    /// <seealso cref="ParseColor"/>
    private static Dictionary<string, Color> colors;

    /// <summary>
    /// Setups the colors dictionary and then
    /// parses the incoming color string transforming it into the Unity internal
    /// Color class for easy use
    /// </summary>
    /// <param name="color">Colo.</param>
    public static Color ParseColor( string color )
    {
        Color qColor = Color.white;
        if ( colors != null )
        {
            if ( !colors.TryGetValue( color, out qColor ) )
            {
                Debug.LogWarning( "HELPER: Invalid Color " + color + "; defaulting to white" );
                qColor = Color.white;
            }
            return qColor;
        }

        // The table is built on the first call, which then looks the name up like any other call.
        colors = new Dictionary<string, Color>();
        colors[ "black" ] = Color.black;
        colors[ "blue" ] = Color.blue;
        colors[ "clear" ] = Color.clear;
        colors[ "cyan" ] = Color.cyan;
        colors[ "gray" ] = Color.gray;
        colors[ "green" ] = Color.green;
        colors[ "grey" ] = Color.grey;
        colors[ "magenta" ] = Color.magenta;
        colors[ "red" ] = Color.red;
        colors[ "white" ] = Color.white;
        colors[ "yellow" ] = Color.yellow;
        return ParseColor( color );
    }
    #endregion

    #region Double Formatting
    /// <summary>
    /// Using power of 10s, just chop off the decimal numbers
    /// </summary>
    /// <param name="num">Number to process</param>
    /// <param name="places">Number of '#' characters after decimal place to include</param>
    public static double Truncate( double num, int places )
    {
        // With places 2 the factor is 100, so 3.14159 becomes 314 / 100 = 3.14; negative numbers
        // are cut toward zero.
        double temp = Math.Ceiling( Math.Pow( 10, places ) );
        return Math.Truncate( num * temp ) / temp;
    }

    /// <summary>
    /// Formats the double with a set number of digits after the '.'
    /// </summary>
    /// <returns>The double converted into a string of a specified number of decimal places</returns>
    /// <param name="num">Double to format</param>
    /// <param name="places">Number of '#' characters after decimal place to include</param>
    public static string FormatDouble( double num, int places )
    {
        string format = String.Empty;
        // Below 1 there is no digit before the point, so 0.5 formats as ".5" while 12.345 with
        // places 2 formats as "12.35".
        if ( num >= 1 ) format += "#";
        format += ".";
        // The '#' places round rather than truncate and drop trailing zeros, so 1.50 with places 2
        // prints "1.5".
        for ( int i = 0; i < places; i++ ) format += "#";

        return String.Format("{0:"+format+"}", num);
    }
    #endregion

    #region Text Formatting
    /// <summary>
    /// Specifically strips carriage returns and newlines from Android phones
    /// </summary>
    /// <param name="text">String to trim</param>
    /// <seealso cref="Helper.trim"/>
    public static string TrimText( string text )
    {
        // Null input returns an empty string, so callers never receive null.
        if ( String.IsNullOrEmpty( text ) ) return String.Empty;
        text = text.TrimStart( trim );
        text = text.TrimEnd( trim );
        return text;
    }
    #endregion

    /// <summary>
    /// Finds out if two colliders are intersecting each other
    /// </summary>
    /// <param name="boxA">One collider to test</param>
    /// <param name="boxB">The other collider to test</param>
    /// <returns>Whether or not they are intersecting</returns>
    public static bool IsColliding( BoxCollider boxA, BoxCollider boxB )
    {
        Vector3 diff = DistDiff( boxA, boxB );
        // DistDiff is negative or zero on an axis whenever the boxes overlap on that axis, so
        // touching edges still count as colliding.
        return diff.x <= 0 && diff.y <= 0 && diff.z <= 0;
    }

    /// <summary>
    /// Finds out if two colliders are intersecting each other on just the x and y axis
    /// </summary>
    /// <param name="boxA">One collider to test</param>
    /// <param name="boxB">The other collider to test</param>
    /// <returns>Whether or not they are intersecting</returns>
    public static bool IsColliding2D( BoxCollider boxA, BoxCollider boxB )
    {
        Vector3 diff = DistDiff( boxA, boxB );
        // The z gap is ignored, so boxes at different depths still collide when they overlap on
        // screen.
        return diff.x <= 0 && diff.y <= 0;
    }

    /// <summary>
    /// Distance between two BoxColliders
    /// </summary>
    /// <param name="boxA">One collider to test</param>
    /// <param name="boxB">The other collider to test</param>
    /// <returns>The disatnce between them</returns>
    public static float Distance( BoxCollider boxA, BoxCollider boxB )
    {
        Vector3 diff = DistDiff( boxA, boxB );
        // This is the sum of the positive per-axis gaps (a taxicab distance), not a straight-line
        // distance; overlapping axes add nothing.
        return Mathf.Max( 0, diff.x ) + Mathf.Max( 0, diff.y ) + Mathf.Max( 0, diff.z );
    }

    /// <summary>
    /// Distance between two BoxColliders on just the x and y axis
    /// </summary>
    /// <param name="boxA">One collider to test</param>
    /// <param name="boxB">The other collider to test</param>
    /// <returns>The disatnce between them</returns>
    public static float Distance2D( BoxCollider boxA, BoxCollider boxB )
    {
        Vector3 diff = DistDiff( boxA, boxB );
        return Mathf.Max( 0, diff.x ) + Mathf.Max( 0, diff.y );
    }

    /// <summary>
    /// Converts the box into screen space coordinates
    /// </summary>
    /// <param name="box">Box to get the relative bounds of</param>
    /// <returns>Bounds information relative the Canvas that the box is on</returns>
    public static Bounds GetRelativeBounds( BoxCollider box )
    {
        Bounds bounds = new Bounds();
        // box.center is a local offset, so it goes through the transform's rotation and scale
        // before being added to the world position.
        Vector3 position = box.transform.position + box.transform.localToWorldMatrix.MultiplyVector( box.center );
        Vector3 extents = box.size * 0.5f;
        // After this step the extents are half sizes in world units.
        extents.Scale( box.transform.lossyScale );

        if ( UICamera.currentCamera != null )
        {
            // Only the two opposite corners are projected, so for a rotated box the result is an
            // axis-aligned approximation.
            Vector3 A = UICamera.currentCamera.WorldToScreenPoint(position - extents);
            Vector3 B = UICamera.currentCamera.WorldToScreenPoint(position + extents);

            bounds.center = (A + B) * 0.5f;
            // Bounds.size is set here to the projected half width, so callers work with half sizes
            // even though the name says size.
            bounds.size = Vector3Abs((B - bounds.center));
        }
        else{
            // Without a UI camera the bounds stay in world space, so results are not comparable
            // with bounds taken while a camera was present.
            bounds.center = position;
            bounds.size = extents;
        }

        return bounds;
    }

    /// <summary>
    /// Converts the panel's clip area into screen space coordinates
    /// </summary>
    /// <param name="panel">Panel to get the relative bounds of</param>
    /// <returns>Bounds information relative the Canvas that the panel is on</returns>
    public static Bounds GetRelativeBounds( UIPanel panel )
    {
        Bounds bounds = new Bounds();
        Vector4 clipRange = panel.clipRange;
        // clipRange holds the centre offset in x,y and the full width and height in z,w.
        Vector3 position = panel.transform.position + panel.transform.localToWorldMatrix.MultiplyVector(new Vector3(clipRange.x, clipRange.y, 0f));
        Vector3 extents = new Vector3(clipRange.z, clipRange.w, 0f) * 0.5f;
        extents.Scale(panel.transform.lossyScale);

        if ( UICamera.currentCamera != null )
        {
            Vector3 A = UICamera.currentCamera.WorldToScreenPoint(position - extents);
            Vector3 B = UICamera.currentCamera.WorldToScreenPoint(position + extents);

            bounds.center = (A + B) * 0.5f;
            bounds.size = Vector3Abs((B - bounds.center));
        }
        else{
            bounds.center = position;
            bounds.size = extents;
        }

        return bounds;
    }

    /// <summary>
    /// When boxes are side by side, this method indicates the distance from the
    /// center to edge
    /// </summary>
    /// <param name="boxA">One of the colliders to test against</param>
    /// <param name="boxB">The other collider to test against</param>
    /// <returns>The per-axis gap between the two bounds; negative values mean overlap</returns>
    public static Vector3 DistDiff( BoxCollider boxA, BoxCollider boxB )
    {
        Bounds ba = GetRelativeBounds( boxA );
        Bounds bb = GetRelativeBounds( boxB );
        // Both sizes hold half extents, so the summed half extents are subtracted from the centre
        // gap; centres 10 apart with half sizes 3 and 4 give 3.
        return Vector3Abs( bb.center - ba.center ) - ( ba.size + bb.size );
    }

    /// <summary>
    /// When a panel and a box are side by side, this method indicates the distance from the
    /// center to edge
    /// </summary>
    /// <param name="panel">The panel to test against</param>
    /// <param name="box">The collider to test against</param>
    /// <returns>The per-axis gap between the two bounds; negative values mean overlap</returns>
    public static Vector3 DistDiff( UIPanel panel, BoxCollider box )
    {
        Bounds ba = GetRelativeBounds( panel );
        Bounds bb = GetRelativeBounds( box );
        return Vector3Abs( bb.center - ba.center ) - ( ba.size + bb.size );
    }

    /// <summary>
    /// Modulus of the specified vector elements only
    /// </summary>
    /// <param name="v">Vector to get a modulus of its values</param>
    /// <returns>The vector of values that are guaranteed to be positive</returns>
    public static Vector3 Vector3Abs( Vector3 v )
    {
        return new Vector3( Mathf.Abs( v.x ), Mathf.Abs( v.y ), Mathf.Abs( v.z ) );
    }

    /// <summary>
    /// Generics implementation of appending one array to another
    /// </summary>
    /// <typeparam name="TYPE">The Type of Array to merge</typeparam>
    /// <param name="start">The Array to start the contents of the returned array with</param>
    /// <param name="array">The array to append to start</param>
    /// <returns>The merged Arrays</returns>
    public static TYPE[] AppendArray<TYPE>( TYPE[] start, TYPE[] array ) 
    {
        // Allocate the destination array with both sizes included in the array
        TYPE[] combinedArray = new TYPE[start.Length + array.Length];

        // Insert our source arrays
        int cur = 0;
        // cur runs across both loops so the second array starts straight after the first; a null
        // argument throws before anything is copied.
        for( int i = 0; i < start.Length; i++ ) combinedArray[ cur++ ] = start[ i ];
        for( int i = 0; i < array.Length; i++ )  combinedArray[ cur++ ] = array[ i ];

        // Return result
        return combinedArray;
    }

    /// <summary>
    /// Prefixes the value with a "+" if it needs one, otherwise leaves the string as is
    /// </summary>
    /// <returns>The value as a string.</returns>
    /// <param name="value">Float to convert to a string</param>
    /// <param name="places">Number of significant digits to display</param>
    /// <param name="appendAddition">Whether to append "+" to the string</param>
    public static string FormatValue( float value, int places = 0, bool appendAddition = true )
    {
        // Values between -1 and 1 get at least one decimal, so 0.25 shows as "0.3" rather than
        // rounding to "0".
        if ( value < 1f && value > -1f && places == 0 ) places = 1;
        // With no places set, the positive branch uses the default float ToString, while the
        // negative branch rounds to a whole number.
        if ( value > 0f && appendAddition ) return "+" + (places > 0 ? value.ToString("F" + places.ToString()) : value.ToString());
        return places > 0 ? value.ToString("F" + places.ToString()) : Mathf.RoundToInt(value).ToString();
    }

    /// <summary>
    /// Prefixes the value with a "+" if it needs one, otherwise leaves the string as is
    /// </summary>
    /// <returns>The value as a string.</returns>
    /// <param name="value">Float to convert to a string</param>
    /// <param name="places">Number of significant digits to display</param>
    /// <param name="appendAddition">Whether to append "+" to the string</param>
    public static string FormatPercent( float value, int places = 0, bool appendAddition = true )
    {
        // The input is a fraction, so 0.15 is shown as "+15%".
        value *= 100f;
        if ( value > 0f && appendAddition ) return "+" + (places > 0 ? value.ToString("F" + places.ToString()) : value.ToString()) + "%";
        return (places > 0 ? value.ToString("F" + places.ToString()) : Mathf.RoundToInt(value).ToString()) + "%";
    }

    /// <summary>
    /// Takes a specific string and goes from the start of the string to the replace occurance
    /// </summary>
    /// <returns>The indexed value from the string</returns>
    /// <param name="text">String to chop up</param>
    /// <param name="replace">String to look for and stop at</param>
    public static string ReplaceAfter( string text, string replace )
    {
        int index = text.IndexOf( replace );
        // Text with no match is returned unchanged.
        if ( index >= 0 ) return text.Substring( 0, index );
        else return text;
    }

    /// <summary>
    /// Gets a referece to a Block variable that matches the block type being retrieved
    /// </summary>
    /// <param name="type">Type of the block to search for internally</param>
    public static Block GetBlock( BlockType type )
    {
        try
        {
            // Any exception from the constructor falls back to the None block, so callers always
            // get a Block back.
            return new Block(type);
        }
        catch (Exception)
        {
            return new Block(BlockTypes.None);
        }
    }

    /// <summary>
    /// Determines whether a Floating Point Number
    /// is Approximately Equal to another Floating Point number.
    /// </summary>
    /// <param name="a">The value of the first parameter.</param>
    /// <param name="b">The value of the second parameter.</param>
    /// <param name="epsilon">The maximum difference allowed to be considered equal.</param>
    /// <returns>True if 'a' is Approximately Equal to 'b'.</returns>
    public static bool Approximately( float a, float b, float epsilon )
    {
        // The comparison is strict, so a difference exactly equal to epsilon is not counted as
        // equal.
        return (a > b) ? (a - b) < epsilon
            : (b - a) < epsilon;
    }

    /// <summary>
    /// Converts the incoming Vector3 to an integerized vector as a Vector3i
    /// </summary>
    /// <returns>The converted Vector.</returns>
    /// <param name="v">Vector3 to convert to Vector3i</param>
    public static Vector3i Convert( Vector3 v )
    {
        // Floor rather than truncation, so -0.5 maps to -1, which keeps negative coordinates in
        // the correct cell.
        return new Vector3i( Mathf.FloorToInt( v.x ), Mathf.FloorToInt( v.y ), Mathf.FloorToInt( v.z ) );
    }

    /// <summary>
    /// Checks an array to make sure that it contains a valid array
    /// </summary>
    /// <returns><c>true</c>, if contents is null, <c>false</c> otherwise.</returns>
    /// <param name="arr">Arr.</param>
    /// <typeparam name="TYPE">The 1st type parameter.</typeparam>
    public static bool ArrayNull<TYPE>( TYPE[] arr )
    {
        // This is true for both null and empty arrays.
        return !( arr != null && arr.Length > 0 );
    }

    /// <summary>
    /// Comparer that never reports equality so duplicate keys can be kept in sorted collections
    /// </summary>
    public class DuplicateKeyComparer<TKey> : IComparer<TKey> where TKey : IComparable
    {
        public int Compare(TKey x, TKey y)
        {
            int result = x.CompareTo(y);
            // Equal keys compare as less-than, so a sorted collection keeps duplicates; lookup or
            // removal by key will never find a match with this comparer.
            return result == 0 ? -1 : result;
        }
    }

    /// <summary>
    /// Shuffles the order of a list of objects in place
    /// </summary>
    /// <param name="list">Original, ordered list</param>
    /// <param name="count">How many items to shuffle, zero will shuffle all</param>
    public static void Shuffle<TYPE>( List<TYPE> list, int count = 0 )
    {
        // A count above list.Count makes Random.Range reach past the end and throw.
        if ( count <= 0 ) count = list.Count;
        for ( int i = 0; i < count; i++ ) 
        {
            // Fisher–Yates: the int overload of Random.Range excludes the max, so each slot i
            // takes a random item from i to the end, which may be itself.
            Swap( list, i, UnityEngine.Random.Range( i, list.Count ) );
        }
    }

    /// <summary>
    /// Swap objects within a list
    /// </summary>
    /// <param name="list">List to look in</param>
    /// <param name="x">Index one</param>
    /// <param name="y">Index two</param>
    private static void Swap<TYPE>( IList<TYPE> list, int x, int y ) 
    {
        TYPE temp = list[ x ];
        list[ x ] = list[ y ];
        list[ y ] = temp;
    }

    // masks
    private static int _monthMask = 15; // first 4 bits of date
    /// <summary>
    /// Bits 4–8 are 0x1F0 and hold days 1–31 after a shift of 4.
    /// </summary>
    private static int _dayMask = 496; // next 5 bits of date
    /// <summary>
    /// Bits 9–20 hold the year after a shift of 9; 12 bits reach 4095.
    /// </summary>
    private static int _yearMask = 2096640; // next 12 bits of date
    private static int _hourMask = 31; // first 5 bits of time
    private static int _minuteMask = 2016; // next 6 bits of time
    /// <summary>
    /// The mask is 0x1F800, bits 11–16, matching the shift of 11 in SerializeTime.
    /// </summary>
    private static int _secondMask = 129024; // next 6 bits of time

    /// <summary>
    /// Gets the month mask int.
    /// </summary>
    /// <value>The month mask int.</value>
    public static int monthMask {
        get {
            return _monthMask;
        }
    }

	/// <summary>
	/// Gets the day mask int.
	/// </summary>
	/// <value>The day mask int.</value>
	public static int dayMask {
        get {
            return _dayMask;
        }
    }

	/// <summary>
	/// Gets the year mask int.
	/// </summary>
	/// <value>The year mask int.</value>
	public static int yearMask {
        get {
            return _yearMask;
        }
    }

	/// <summary>
	/// Serializes a DateTime into an Int.
	/// </summary>
	/// <returns>The date to an int.</returns>
	/// <param name="date">DateTime object to serialize.</param>
	public static int SerializeDate( DateTime date ) {
        int month = date.Month;
        int day = ( date.Day ) << 4;
        // For example, 15 March 2024 packs as 3 + (15 << 4) + (2024 << 9) = 3 + 240 + 1036288 =
        // 1036531.
        int year = ( date.Year ) << 9;

        // The fields do not overlap, so adding them works like a bitwise OR.
        return month + day + year;
    }

	/// <summary>
	/// Deserializes an Int into a DateTime.
	/// </summary>
	/// <returns>The DateTime holding the year, month, and day.</returns>
	/// <param name="date">an int serialized by the SerializeDate function.</param>
	public static DateTime DeserializeDate( int date ) {
        int m = date & monthMask;
        int d = ( date & dayMask ) >> 4;
        int y = ( date & yearMask ) >> 9;

        // The result has no time part; an int not produced by SerializeDate can throw
        // ArgumentOutOfRangeException here, since month or day may be 0.
        return new DateTime( y, m, d );
    }

	/// <summary>
	/// Gets the hour mask.
	/// </summary>
	/// <value>The hour mask.</value>
	public static int hourMask {
        get {
            return _hourMask;
        }
    }

	/// <summary>
	/// Gets the minute mask int.
	/// </summary>
	/// <value>The minute mask int.</value>
	public static int minuteMask {
        get {
            return _minuteMask;
        }
    }

	/// <summary>
	/// Gets the seconds mask int.
	/// </summary>
	/// <value>The seconds mask int.</value>
	public static int secondMask {
        get {
            return _secondMask;
        }
    }

    /// <summary>
	/// Serializes a DateTime Time object into an Int.
	/// </summary>
	/// <returns>The date to an int.</returns>
	/// <param name="time">Time to serialize.</param>
	public static int SerializeTime( DateTime time ) {
        int hour = time.Hour;
        int minute = ( time.Minute ) << 5;
        // For example, 13:45:30 packs as 13 + (45 << 5) + (30 << 11) = 13 + 1440 + 61440 = 62893.
        int second = ( time.Second ) << 11;

        return hour + minute + second;
    }

    /// <summary>
	/// Descrializes a date int and a time int to a DateTime object.
	/// </summary>
	/// <returns>A DateTime object containing the year, month, day, hour, minute, and second provided.</returns>
	/// <param name="date">an int serialized by the SerializeDate function.</param>
	/// <param name="time">an int serialized by the SerializeTime function.</param>
	public static DateTime DeserializeDateTime( int date, int time ) {
        int h = time & hourMask;
        int mi = ( time & minuteMask ) >> 5;
        int s = ( time & secondMask ) >> 11;

        int m = date & monthMask;
        int d = ( date & dayMask ) >> 4;
        int y = ( date & yearMask ) >> 9;

        // The date and time must come from SerializeDate and SerializeTime respectively, because
        // the masks assume those bit layouts.
        return new DateTime( y, m, d, h, mi, s );
    }
}
