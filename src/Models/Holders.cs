/*
 * Generic wrappers that each give a response body one named property: id, value, status, extent or
 * record. A subclass either adds nothing but a new type name (IdResult, SingleValueHolder) or adds
 * one more property beside status (data in StatusResult, path in PathResponse). Each class only
 * stores what its constructor is given.
 */
namespace LTax4.Models
{
    // Small response bodies that the controllers build: each member is its constructor's argument.

    /// <summary>A key, as the route value of CreatedAtAction or as an answer.</summary>
    public class IdHolder<T>
    {
        public IdHolder(T id) { this.id = id; }
        public T id { get; set; }
    }

    public class IdResult<T> : IdHolder<T>
    {
        public IdResult(T id) : base(id) { }
    }

    public class ValueHolder<T>
    {
        public ValueHolder(T value) { this.value = value; }
        public T value { get; set; }
    }

    public class SingleValueHolder<T> : ValueHolder<T>
    {
        public SingleValueHolder(T value) : base(value) { }
    }

    public class StatusResponse<T>
    {
        public StatusResponse(T status) { this.status = status; }
        public T status { get; set; }
    }

    /// <summary>
    /// The two type parameters are independent, so status and data can be of unrelated types. The
    /// base constructor sets status before this one sets data.
    /// </summary>
    public class StatusResult<T1, T2> : StatusResponse<T1>
    {
        public StatusResult(T1 status, T2 data) : base(status) { this.data = data; }
        public T2 data { get; set; }
    }

    public class PathResponse<T1, T2> : StatusResponse<T1>
    {
        public PathResponse(T1 status, T2 path) : base(status) { this.path = path; }
        public T2 path { get; set; }
    }

    public class extentSummary<T>
    {
        public extentSummary(T extent) { this.extent = extent; }
        public T extent { get; set; }
    }

    public class ErrorRecord<T>
    {
        public ErrorRecord(T record) { this.record = record; }
        public T record { get; set; }
    }
}
