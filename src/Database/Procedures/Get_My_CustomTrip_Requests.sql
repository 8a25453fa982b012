-- @TravellerId, @Status = NULL
-- The traveller's own custom-trip requests (not deleted), of status @Status when given; newest first.
SELECT r.* FROM [CustomTripRequest] r
WHERE r.[CreatedBy] = @TravellerId AND r.[IsDeleted] = 0
  AND (@Status IS NULL OR r.[ReqStatus] = @Status)
ORDER BY r.[CreatedAt] DESC, r.[ReferenceId] DESC;
