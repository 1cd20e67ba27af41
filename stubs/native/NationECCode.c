/* Stand-in for NationECCode.dll, the national e-voucher service's Windows library (not the real one).
 * NationEcTrans answers a query locally, without calling strUrl: OutData (3000 bytes) gets
 * {"code":0,"message":"","url":strUrl,"data":InData} (InData is the request JSON), and the same
 * text comes back as the return value, allocated with malloc because the caller frees it with free. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

char *NationEcTrans(const char *strUrl, const char *InData, char *OutData)
{
    snprintf(OutData, 3000, "{\"code\":0,\"message\":\"\",\"url\":\"%s\",\"data\":%s}", strUrl, InData);
    return strdup(OutData);
}
