// Stand-in for the WelbeNix API server: the portal home page of the signed-in user. Each area fills its
// own blocks in its HomeController.<Area>.cs part; a block whose part is absent stays empty.
using Microsoft.AspNetCore.Mvc;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Home;

namespace WelbeNix.Api.Controllers;

public partial class HomeController : StandInController
{
    [HttpPost]
    public HomeDto GetDto()
    {
        var homeDto = new HomeDto();
        FillActualite(homeDto);
        FillApplication(homeDto);
        FillUtilisateur(homeDto);
        return homeDto;
    }

    /// <summary>Support links, alerts, news previews and popups.</summary>
    partial void FillActualite(HomeDto homeDto);

    /// <summary>Application tiles, own pending requests, ApplicationBtnIs.</summary>
    partial void FillApplication(HomeDto homeDto);

    /// <summary>Counts of users and requests waiting for the signed-in user.</summary>
    partial void FillUtilisateur(HomeDto homeDto);
}
