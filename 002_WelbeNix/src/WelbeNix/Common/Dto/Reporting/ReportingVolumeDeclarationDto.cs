/*
 * Maps string keys to int values. The dictionary starts empty, and Add throws on a duplicate key.
 */
namespace WelbeNix.Common.Dto.Reporting;

public class ReportingVolumeDeclarationDto
{
    public Dictionary<string, int> ReportingVolumeDeclarationDatas { get; set; } = new Dictionary<string, int>();
}
