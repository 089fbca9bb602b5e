/*
 * Parses enum names without regard to case. One variant returns null and logs an error, one fills
 * a ref target and returns a bool, one returns default(T) and logs, and one throws. Each variant
 * catches any exception from Enum.Parse and also rejects values that IsDefined refuses, so every
 * failure reaches the same fallback.
 */
using System;

public static class ParseUtility
{
    public static Enum ParseEnum( Type enumType, string txt ) {
        try {
            var result = (Enum)Enum.Parse( enumType, txt, true );
            // Enum.Parse accepts numeric text such as "99" even when no member has that value, and
            // IsDefined rejects those.
            if ( Enum.IsDefined( enumType, result ) ) 
                return result;
        }
        catch {
        }

        Log.Error( "Failed to parse enum {0} into type {1}", txt, enumType.FullName );
        return null;
    }
    
    public static bool TryParseEnum<T>( string txt, ref T target ) where T : struct {
        try {
            T result = (T)Enum.Parse( typeof(T), txt, true );
            if (Enum.IsDefined( typeof(T), result )) {
                target = result;
                return true;
            }
        }
        catch {
        }

        // Null or empty text fails without a log, and target keeps its old value.
        if (!String.IsNullOrEmpty( txt ))
            Log.Debug( "Failed to parse enum {0} into type {1}", txt, typeof(T).FullName );
        return false;
    }

    public static T ParseEnum<T>( string txt, string logInfo ) where T : struct {
        try {
            T result = (T)Enum.Parse( typeof(T), txt, true );
            if ( Enum.IsDefined( typeof(T), result ) ) 
                return result;
        }
        catch {
        }

        Log.Error( "Failed to parse enum {0} into type {1} from {2}", txt, typeof(T).FullName, logInfo );
        // default(T) is the zero value, which may be a real member, so the log is the only sign of
        // failure.
        return default(T);
    }
    
    public static T ParseEnumEx<T>(string txt, string logInfo) where T : struct
    {
        try
        {
            T result = (T)Enum.Parse( typeof(T), txt, true );
            if ( Enum.IsDefined( typeof(T), result ) ) 
                return result;
        }
        catch {
        }

        throw new Exception( string.Format( "Failed to parse enum {0} into type {1} from {2}", txt, typeof(T).FullName, logInfo ) );
    }
    
    
}
