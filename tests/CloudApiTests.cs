using System;
using System.Collections.Generic;
using System.IO;
using Harmony.Common;
using Xunit;

namespace Harmony.Tests
{
    public class CloudApiTests
    {
        private const string Organization =
            "{\"Organizations\":[{\"OrganizationId\":\"ORG1\",\"OrganizationName\":\"Acme Roads\"}]}";

        [Fact]
        public void PostedStandardComesBackThroughGetTakesMetricsAndDeleteRemovesIt()
        {
            using (TempFolder folder = new TempFolder())
            using (CloudApiStandIn server = new CloudApiStandIn(folder, Organization))
            {
                GlobalVariables.organizationCode = "ORG1";
                CloudStandardItem stored = new CloudApiCaller().Post(new CloudStandardItem { StandardId = "", StandardTitle = "Roads", StandardSource = @"\\server\roads" });
                Assert.False(string.IsNullOrEmpty(stored.StandardId));

                List<CloudStandardItem> items = new CloudApiCaller("ORG1", stored.StandardId).Get();
                Assert.Single(items);
                Assert.Equal(stored.StandardId, items[0].StandardId);
                Assert.Equal(@"\\server\roads", items[0].StandardSource);
                Assert.Equal("Acme Roads", items[0].OrganizationName);

                new CloudApiCaller("ORG1", stored.StandardId) { Caller = "81615" }.PostMetrics();
                Assert.Contains("81615", File.ReadAllText(server.DataFile));

                Assert.True(new CloudApiCaller { StandardId = stored.StandardId }.Delete());
                Assert.Empty(new CloudApiCaller().Get());
                Assert.False(new CloudApiCaller { StandardId = stored.StandardId }.Delete());
            }
        }

        [Fact]
        public void GetSetsTheOrganisationStateFromTheServer()
        {
            using (TempFolder folder = new TempFolder())
            using (CloudApiStandIn server = new CloudApiStandIn(folder, Organization))
            {
                server.Server.SetSubscription("ORG1", "Public Domain", new DateTime(2099, 1, 31));
                GlobalVariables.trialMode = true;
                CloudApiCaller caller = new CloudApiCaller("ORG1", "");
                caller.Get();

                Assert.True(caller.ResultOk);
                Assert.Equal("Acme Roads", GlobalVariables.organizationName);
                Assert.Equal("Public Domain", GlobalVariables.subscriptionType);
                Assert.Equal(new DateTime(2099, 1, 31), GlobalVariables.expirationDate);
                Assert.False(GlobalVariables.trialMode);
            }
        }

        [Fact]
        public void GetOfAnUnknownOrganisationIsRefusedWithItsMessage()
        {
            using (TempFolder folder = new TempFolder())
            using (new CloudApiStandIn(folder, Organization))
            {
                CloudApiCaller caller = new CloudApiCaller("NOPE", "");

                Assert.Empty(caller.Get());
                Assert.False(caller.ResultOk);
                Assert.Equal(CallerValidator.cs(607445044), caller.StatusMessage);
            }
        }

        [Fact]
        public void ARequestWithABadTokenIsRefused()
        {
            string key = GlobalVariables.lambdaAuthKey;
            using (TempFolder folder = new TempFolder())
            using (new CloudApiStandIn(folder, Organization))
            {
                try
                {
                    GlobalVariables.lambdaAuthKey = "another key";
                    CloudApiCaller caller = new CloudApiCaller("ORG1", "");

                    Assert.Empty(caller.Get());
                    Assert.False(caller.ResultOk);
                    Assert.NotEqual(CallerValidator.cs(607445044), caller.StatusMessage);
                }
                finally
                {
                    GlobalVariables.lambdaAuthKey = key;
                }
            }
        }
    }
}
