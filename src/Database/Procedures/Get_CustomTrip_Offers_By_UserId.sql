-- @UserId
-- The new (pending, not deleted) custom-trip requests open to operator @UserId: broadcast to all
-- operators or addressed to this one; newest first.
SELECT r.* FROM [CustomTripRequest] r
WHERE r.[IsDeleted] = 0 AND r.[ReqStatus] = 'Pending'
  AND (r.[IsBroadCast] = 1 OR r.[OperatorId] = @UserId)
ORDER BY r.[CreatedAt] DESC, r.[ReferenceId] DESC;
