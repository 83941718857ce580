/*
 * Keeps one process-wide table of values keyed by Vars, stored as object, so callers cast what
 * GetVar returns and must expect null.
 */
using System.Collections.Generic;

public static class BufferManager {
    public enum Vars {
        Scores,
        HighScore,
        CurrentLevel,
        Coins,
        WinStatus,
        TypeGame,
    }

    private static Dictionary<Vars, object> buffer = new Dictionary<Vars, object>();

    public static object GetVar(Vars key){
        if (buffer.ContainsKey(key)){
            return buffer[key];
        }
        // A key that was never set reads as null, so an unboxing caller should check first.
        return null;
    }

    public static void SetVar(Vars key, object value){
        if (buffer.ContainsKey(key)){
            buffer[key] = value;
        } else{
            buffer.Add(key, value);
        }
    }
}
