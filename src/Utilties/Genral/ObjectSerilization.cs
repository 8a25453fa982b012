namespace Utilties.Genral
{
    /// <summary>
    /// Builds the result objects that the services hand back to their callers, in the same shape as
    /// the results the services build by hand: { IsSuccess, Message [, Data | Id] }.
    /// </summary>
    public static class ObjectSerilization
    {
        public static object GetSerilizedWithoutObject(string message, bool isSuccess)
        {
            return new { IsSuccess = isSuccess, Message = message };
        }

        public static object GetSerilizedObject(string message, bool isSuccess, object data)
        {
            return new { IsSuccess = isSuccess, Message = message, Data = data };
        }

        public static object GetSerilizedObject(string message, bool isSuccess, object data, int? pageSize, int? pageNo, int? totalPage)
        {
            return new { IsSuccess = isSuccess, Message = message, Data = data, PageSize = pageSize, PageNo = pageNo, TotalPage = totalPage };
        }

        public static object GetSerilizedTripPostObject(string message, bool isSuccess, long tripId)
        {
            return new { IsSuccess = isSuccess, Message = message, Id = tripId };
        }
    }
}
