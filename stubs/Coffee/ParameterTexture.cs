// Stand-in for the UIEffect package's ParameterTexture (Coffee.UIExtensions), which the game's
// IParameterTexture names as a type. Nothing in the game calls a member of it (no shaders here).
namespace Coffee.UIExtensions
{
    public class ParameterTexture { }
}
