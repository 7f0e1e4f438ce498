/*
 * Checks parts of the service library without opening a window. These are how OAuthToken reads and
 * writes its numeric JSON fields, what the DefaultConnector's stock, pallet, label and production
 * calls return, and the messages each puts in its Response. They also cover how a Response's level
 * follows its messages and the name a skin patch reports.
 */
using System.Linq;
using System.Text.Json;
using Norrorel.AX.ProdPlanner.Contracts;
using Norrorel.AX.ProdPlanner.Service;
using Norrorel.AX.ProdPlanner.Service.OAuth;
using Xunit;

namespace Norrorel.AX.ProdPlanner.Tests
{
    public class ServiceLibraryTests
    {
        [Fact]
        public void TokenNumbersAreReadFromStringsAndNumbers()
        {
            // expires_in and expires_on arrive as JSON strings while ext_expires_in and not_before
            // arrive as numbers; both forms must land in the numeric properties.
            var token = JsonSerializer.Deserialize<OAuthToken>(
                "{\"token_type\":\"Bearer\",\"expires_in\":\"3599\",\"ext_expires_in\":3600,\"expires_on\":\"1700000000\",\"not_before\":1699996400,\"access_token\":\"abc\"}");

            Assert.Equal(3599, token.ExpiresIn);
            Assert.Equal(3600, token.ExtExpiresIn);
            Assert.Equal(1700000000, token.ExpiresOn);
            Assert.Equal(1699996400, token.NotBefore);
            Assert.Equal("abc", token.AccessToken);
            // Written back, expires_in is a bare number, not the string it was read from.
            Assert.Contains("\"expires_in\":3599", JsonSerializer.Serialize(token));
        }

        [Fact]
        public void PalletStockAndLabelCallsOfTheDemoConnector()
        {
            // Each call assigns a new Response to r, so every assertion on r sees only the call
            // just before it.
            IAXConnector connector = new DefaultConnector();
            Response r;

            // Mixer 2's stock has nine lines, three of them of type Depozit.
            MixerStock stock = connector.GetStockForMixer("2", out r);
            Assert.Equal("2", stock.MixerId);
            Assert.Equal(9, stock.Stock.Count);
            Assert.Equal(3, stock.Stock.Count(s => s.StockLineType == LineType.Depozit));
            Assert.Equal(ErrorLevel.Info, r.ErrorLevel);

            var pallets = new PalletsDTO { MixerId = "3" };
            var requested = connector.RequestForPallets(pallets, out r);
            Assert.Equal("aaa", requested[0].FromLocation);
            Assert.Equal("RequestForPallets 3", r.Messages.Single().Message);
            Assert.True(connector.TransferPallets(pallets, out r));
            Assert.Equal("TransferPallets 3", r.Messages.Single().Message);

            Assert.True(connector.RequestForPallet("104", "2", out r));
            Assert.True(connector.ProvisionPallets("Item1", "2", 5, "s1", "104", out r));
            Assert.Contains("Qty =5", r.Messages.Single().Message);
            // The first stock line from above is reused as the pallet for the pallet calls that
            // follow.
            Assert.True(connector.ChangePalletQty(stock.Stock[0], "2", 7, out r));
            Assert.Contains("item Item1", r.Messages.Single().Message);
            Assert.True(connector.SendPalletBack(stock.Stock[0], "2", out r));
            Assert.True(connector.CancelPalletTransport(stock.Stock[0], "2", out r));
            Assert.Equal("CancelPalletTransport 2", r.Messages.Single().Message);
            Assert.True(connector.PrintLabelCarton("104", out r));
            Assert.True(connector.PrintBigLabel("Pallet1", "user", out r));
            Assert.Equal("PrintBigLabel:Pallet1 user: user", r.Messages.Single().Message);
            Assert.True(connector.StartProductionOrder("104", out r));
            Assert.Equal("StartProductionOrder 104", r.Messages.Single().Message);
        }

        [Fact]
        public void ResponseLevelIsItsMostSevereMessage()
        {
            // A new Response starts at None. An Error followed by an Info leaves the level at
            // Error, so a milder later message does not lower it.
            var response = new Response();
            Assert.Equal(ErrorLevel.None, response.ErrorLevel);
            response.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Error, Message = "e" });
            response.AddMessage(new OutputMessage { ErrorLevel = (int)ErrorLevel.Info, Message = "i" });
            Assert.Equal(ErrorLevel.Error, response.ErrorLevel);
        }

        [Fact]
        public void SkinPatchInfoNamesThePatch()
        {
            Assert.Equal("WXI SkinPatchZenririo", new DevExpress.UserSkins.SkinPatchZenririo().SkinInfo1[0]);
        }
    }
}
