// Placeholder for the C5 collections library: it only makes the namespace C5 exist, for the game's
// "using C5;" lines (nothing from it is used yet).
namespace C5
{
    public static class C5Placeholder { }
}
