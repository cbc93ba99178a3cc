/*
 * Contract for producing log text from a call's arguments and output data per argument.
 */
namespace Autodesk.Social.Core.Implementation.Logging
{
    public interface IArgumentFormatter
    {
        string GetArgumentLogOutput( object[] arguments );

        OutputData GetOutputDataForObject( object argument );
    }
}
