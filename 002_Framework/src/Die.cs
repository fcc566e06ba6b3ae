/// <summary>Holds the talent sets: attack, defence and support.</summary>
public class Die
{
    public enum TalentType
    {
        Atk,
        Def,
        Support
    }
}
