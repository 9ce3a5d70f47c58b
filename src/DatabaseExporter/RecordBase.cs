using Util;

namespace DatabaseExporter.Core.Base
{
    /// <summary>
    /// One row of a data table. Read takes the row's fields from the table in the order they were
    /// written.
    /// </summary>
    public abstract class RecordBase
    {
        public abstract void Read(DataSerializer source);
    }
}
