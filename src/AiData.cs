using System.Collections.Generic;

/// <summary>
/// A weighted combo table: the rates of its entries add up to 1.
/// </summary>
[System.Serializable]
public class AiData
{
    public List<AiCombo> data;
}

[System.Serializable]
public class AiCombo
{
    public float rate;
    public List<Command> coms;
}
