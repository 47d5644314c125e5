/*
 * Turns the running assembly's version number into a build timestamp and formats it as text, so
 * the date is derived rather than stored.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Reflection;

[ RequireComponent( typeof(Text) ) ]
public class BuildDate : MonoBehaviour
{
    [ Tooltip( "Date/time format." ) ]
    public string format = "g";


    void Start()
    {
    }

    public static Version Version()
    {
        return Assembly.GetExecutingAssembly().GetName().Version;
    }

    public static DateTime Date()
    {
        Version _Version = Version();
        // Build counts days and revision counts two-second steps from this base, e.g. build 3 and
        // revision 100 give three days plus 200 seconds after it.
        DateTime buildDate = new DateTime( 2000, 1, 1 );

        // Add number of days (build) since base date.
        TimeSpan days = new TimeSpan( _Version.Build, 0, 0, 0 );
        // Add number of double seconds (revision) since midnight.
        TimeSpan seconds = new TimeSpan( 0, 0, 0, _Version.Revision*2 );

        DateTime fullBuildDate = buildDate + days + seconds;

        return fullBuildDate;
    }

    public static string ToString( string format = null )
    {
        return Date().ToString( format );
    }
}
