/*
 * Enums for gender, marital status and education level metadata; each starts with Unknown at zero,
 * the default for an unset value.
 */
namespace AdColony
{
    public enum AdMetadataGenderType
    {
        Unknown = 0,
        Male,
        Female
    }

    public enum AdMetadataMaritalStatusType
    {
        Unknown = 0,
        Single,
        Married
    }

    public enum AdMetadataEducationLevelType
    {
        Unknown = 0,
        GradeSchool,
        SomeHighSchool,
        HighSchool,
        SomeCollege,
        AssociateDegree,
        BachelorDegree,
        GraduateDegree,
    }
}
