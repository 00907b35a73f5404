/*
 * Checks the greeting file name form. Once the upload command reports it is executing, the form
 * counts as edited and shows its validation result and warning key; an untouched form shows
 * neither.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using _talraNo.Data.Greeting.UI;
using _talraNo.Data.Util;
using ReactiveUI.Validation.Extensions;
using talraNo.Tests.Presence;
using Xunit;

namespace talraNo.Tests.Colleagues;

public class GreetingFileNameTests
{
    [Theory]
    [InlineData("", false, "t_FileNameIsRequired/Text")]
    [InlineData("hello?", false, "t_FileNameCannotContainFollowingCharacters/Text")]
    [InlineData("a/b", false, "t_FileNameCannotContainFollowingCharacters/Text")]
    [InlineData("Welcome 2", true, "")]
    public void RecordLocally_FileNameIsCheckedBeforeUpload(string name, bool valid, string warning)
    {
        var executing = new Subject<bool>();
        // The expected warnings are the keys as PresenceHarness.Keys gives them.
        var vm = new FileNameValidationVmFactory(PresenceHarness.Keys).Create(executing);

        vm.FileName = name;
        executing.OnNext(true); // the upload command runs: the form counts as submitted

        // The first value of IsValid and the IsFormValid property must agree.
        Assert.Equal(valid, vm.IsValid().FirstAsync().Wait());
        Assert.Equal(valid, vm.IsFormValid);
        // Even an empty name counts as edited once the command has run.
        Assert.True(vm.IsFormEdited);
        Assert.Equal(warning, vm.WarningText);
    }

    [Fact]
    public void UntouchedForm_ShowsNoWarningYet()
    {
        var vm = new FileNameValidationVm(PresenceHarness.Keys);

        // With no name yet, the form is not valid, but no warning is shown until it is edited.
        Assert.False(vm.IsFormValid);
        Assert.False(vm.IsFormEdited);
        Assert.Equal(string.Empty, vm.WarningText);
    }
}
