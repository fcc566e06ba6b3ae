// Placeholder for the store data reader library: it only makes the namespace Stores.DataReader exist, for the game's
// "using Stores.DataReader;" lines (nothing from it is used yet).
namespace Stores.DataReader
{
    public static class DataReaderPlaceholder { }
}
