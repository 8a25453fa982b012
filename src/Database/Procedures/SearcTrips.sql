-- @KeyWord
-- The active scheduled trips whose title, places or category contain every word of @KeyWord; soonest first.
WITH RECURSIVE words(word, rest) AS (
    SELECT '', trim(COALESCE(@KeyWord, '')) || ' '
    UNION ALL
    SELECT substr(rest, 1, instr(rest, ' ') - 1), ltrim(substr(rest, instr(rest, ' ') + 1)) FROM words WHERE rest <> '')
SELECT d.* FROM [TripDetail] d
WHERE d.[TripStatusId] = 3 AND d.[IsActive] = 1 AND d.[IsDelete] = 0
    AND EXISTS (SELECT 1 FROM words WHERE word <> '')
    AND NOT EXISTS (SELECT 1 FROM words WHERE word <> '' AND instr(lower(COALESCE(d.[Title], '') || ' ' || COALESCE(d.[FromPlaceName], '') || ' '
        || COALESCE(d.[ToPlaceName], '') || ' ' || COALESCE(d.[CategoriesName], '')), lower(word)) = 0)
ORDER BY d.[StartDateTime], d.[Id];
