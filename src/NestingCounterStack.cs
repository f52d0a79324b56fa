using System.Collections.Generic;

internal sealed class NestingCounterStack
{
    public void PushLevel()
    {
        levels.Push(new Level());
    }

    public void PopLevel()
    {
        if (levels.Count > 0)
        {
            _ = levels.Pop();
        }
    }

    public void IncrementCurrent()
    {
        if (levels.Count > 0)
        {
            // Level is a class, so Peek returns a reference and this increment changes the stored
            // level in place.
            levels.Peek().Count++;
        }
    }

    /// <summary>
    /// Returns false and changes nothing when no level exists; the count has no lower bound and can
    /// go below zero.
    /// </summary>
    public bool DecrementCurrent()
    {
        if (levels.Count > 0)
        {
            levels.Peek().Count--;
            return true;
        }

        return false;
    }

    public bool HasLevels => levels.Count > 0;

    public int CurrentCount
    {
        get
        {
            if (levels.Count > 0)
            {
                return levels.Peek().Count;
            }

            // Because counts can go negative, -1 does not prove the stack is empty; check
            // HasLevels for that.
            return -1;
        }
    }
    private readonly Stack<Level> levels = new Stack<Level>();
    private sealed class Level
    {
        public int Count;
    }
}
