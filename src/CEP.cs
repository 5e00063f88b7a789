/*
 * Looks up an address for a code through a web service returning XML and exposes the result to COM
 * clients. CEP.BuscaCEP clears its shared retornoCEP instance, loads the XML reply into a DataSet
 * and copies the first row's fields into that instance. It returns true only when parsing succeeds
 * and the result code is not "0", so callers should check the return value before reading retCEP.
 */
using System.Data;
using System;
using System.Xml;
using BoletoDLL.Core.Exceptions;
namespace BoletoDLL
{
	/// <summary>
	/// Result holder for BuscaCEP; Dispose only resets every field to an empty string so the same
	/// instance can be reused between lookups.
	/// </summary>
	[System.Runtime.InteropServices.ProgIdAttribute("BoletoDLL.retornoCEP")]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class retornoCEP
	{
		string strEndereco;
		string strBairro;
		string strCidade;
		string strUF;
		string stridRetorno;
		string strRetorno;

		public retornoCEP()
		{
			strEndereco = "";
			strBairro = "";
			strCidade = "";
			strUF = "";
			stridRetorno = "";
			strRetorno = "";
		}
		public string Logradouro
		{
			get { return strEndereco; }
			set { strEndereco = value; }
		}
		public string Bairro
		{
			get { return strBairro; }
			set { strBairro = value; }
		}
		public string Cidade
		{
			get { return strCidade; }
			set { strCidade = value; }
		}
		public string UF
		{
			get { return strUF; }
			set { strUF = value; }
		}
		public string IDRetorno
		{
			get { return stridRetorno; }
			set { stridRetorno = value; }
		}
		public string Retorno
		{
			get { return strRetorno; }
			set { strRetorno = value; }
		}
		public void Dispose()
		{
			strEndereco = "";
			strBairro = "";
			strCidade = "";
			strUF = "";
			stridRetorno = "";
			strRetorno = "";
		}
	}

	[System.Runtime.InteropServices.ProgIdAttribute("BoletoDLL.CEP")]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class CEP
	{
		/// <summary>
		/// One result object is shared by all calls on this CEP instance, so each lookup overwrites
		/// the previous one's values.
		/// </summary>
		public retornoCEP retCEP = new retornoCEP();
		public bool BuscaCEP(string nCEP)
		{
			string endereco = string.Empty;
			string bairro = string.Empty;
			string cidade = string.Empty;
			string uf = string.Empty;
			string idRetorno = string.Empty;
			string ret = string.Empty;


			// Clearing first keeps values from an earlier lookup out of a failed or partial one.
			retCEP.Dispose();

			#region Verifica Validade DLL
			DateTime dtVencimentoDLL = DateTime.Today;
			DateTime dtHoje = DateTime.Today;

			int vDif = DateTime.Compare(dtHoje, dtVencimentoDLL);

			if (vDif > 0)
			{
				Guard.Against<BoletoDLL.Core.Exceptions.ACBrException>(true, "DLL Demonstrativa expirada!");
				return false;
			}
			#endregion

			try
			{
				DataSet vDS = new DataSet();
				// The caller's code is inserted unchanged in place of the @cep token in the query
				// string.
				string vURL = "http://cep.republicavirtual.com.br/web_cep.php?cep=@cep&formato=xml".Replace("@cep", nCEP);
				XmlReaderSettings vSettings = new XmlReaderSettings();
				// With DTDs prohibited, a reply that contains one makes the reader throw, which
				// sends control to the catch block.
				vSettings.DtdProcessing = DtdProcessing.Prohibit;
				vSettings.XmlResolver = null;
				using (XmlReader vReader = XmlReader.Create(vURL, vSettings))
				{
					vDS.ReadXml(vReader);
				}

				// Only the first row of the first table is read, and the street type and name are
				// joined with a space. A missing table, row or column throws here.
				endereco = vDS.Tables[0].Rows[0]["tipo_logradouro"].ToString() + " " + vDS.Tables[0].Rows[0]["logradouro"].ToString();
				bairro = vDS.Tables[0].Rows[0]["bairro"].ToString();
				cidade = vDS.Tables[0].Rows[0]["cidade"].ToString();
				uf = vDS.Tables[0].Rows[0]["uf"].ToString();
				idRetorno = vDS.Tables[0].Rows[0]["resultado"].ToString();
				ret = vDS.Tables[0].Rows[0]["resultado_txt"].ToString();
			}
			catch (Exception ex)
			{
				Guard.Against<BoletoDLL.Core.Exceptions.ACBrException>(true, "Erro - BuscaCEP." + "\r\n" + ex.Message + "\r\n" + ex.InnerException);
				retCEP.Dispose();
				// idRetorno and ret keep whatever was read before the failure, or stay empty if
				// the reply never parsed.
				retCEP.IDRetorno = idRetorno;
				retCEP.Retorno = ret;
				return false;
			}

			retCEP.Logradouro = endereco;
			retCEP.Bairro = bairro;
			retCEP.Cidade = cidade;
			retCEP.UF = uf;
			retCEP.IDRetorno = idRetorno;
			retCEP.Retorno = ret.ToUpper();

			// A result code of "0" still leaves the parsed fields in retCEP, but the message is
			// replaced and the call reports failure.
			if (idRetorno == "0")
			{
				retCEP.Retorno = "CEP não encontrado";
				return false;
			}

			return true;
		}
	}
}
